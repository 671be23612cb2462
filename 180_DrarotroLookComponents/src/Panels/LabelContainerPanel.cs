using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using Drarotro.Look.Constants;

namespace Drarotro.Look.Components.Panels
{
    /// <summary>
    /// The labels shown above or below an activity's bar: the left ones from the bar's start, the
    /// right ones from its end (MainBarWidth). The wrapping settings are attached to each label,
    /// whose template reads them; a wrapped label is no wider than its limit.
    /// </summary>
    public class LabelContainerPanel : Canvas
    {
        private readonly List<LabelPositions> _positions = new List<LabelPositions>();

        public static readonly DependencyProperty WrapLabelsProperty = DependencyProperty.RegisterAttached("WrapLabels", typeof(bool), typeof(LabelContainerPanel));

        public static readonly DependencyProperty WrapTextLinesLimitProperty = DependencyProperty.RegisterAttached("WrapTextLinesLimit", typeof(int), typeof(LabelContainerPanel));

        public static readonly DependencyProperty LabelCharactersLimitProperty = DependencyProperty.RegisterAttached("LabelCharactersLimit", typeof(double), typeof(LabelContainerPanel));

        public static bool GetWrapLabels(DependencyObject obj)
        {
            return (bool)obj.GetValue(WrapLabelsProperty);
        }

        public static void SetWrapLabels(DependencyObject obj, bool value)
        {
            obj.SetValue(WrapLabelsProperty, value);
        }

        public static int GetWrapTextLinesLimit(DependencyObject obj)
        {
            return (int)obj.GetValue(WrapTextLinesLimitProperty);
        }

        public static void SetWrapTextLinesLimit(DependencyObject obj, int value)
        {
            obj.SetValue(WrapTextLinesLimitProperty, value);
        }

        public static double GetLabelCharactersLimit(DependencyObject obj)
        {
            return (double)obj.GetValue(LabelCharactersLimitProperty);
        }

        public static void SetLabelCharactersLimit(DependencyObject obj, double value)
        {
            obj.SetValue(LabelCharactersLimitProperty, value);
        }

        public double MainBarWidth { get; set; }

        /// <summary>
        /// Adds a label and keeps in maximumLineHeight (NaN until a first label) the height of the
        /// tallest label measured so far.
        /// </summary>
        public void AddLabel(Control aLabel, LabelPositions aPosition, ref double maximumLineHeight)
        {
            if (GetWrapLabels(aLabel) && GetLabelCharactersLimit(aLabel) > 0)
            {
                aLabel.MaxWidth = GetLabelCharactersLimit(aLabel);
            }
            aLabel.Measure(new Size(double.PositiveInfinity, double.PositiveInfinity));
            double height = aLabel.DesiredSize.Height;
            maximumLineHeight = double.IsNaN(maximumLineHeight) ? height : Math.Max(maximumLineHeight, height);
            Children.Add(aLabel);
            _positions.Add(aPosition);
        }

        /// <summary>
        /// Places the labels and takes the size they cover (at least the bar's width).
        /// </summary>
        public void Arrange()
        {
            double width = MainBarWidth, height = 0;
            for (int i = 0; i < Children.Count; i++)
            {
                var label = (FrameworkElement)Children[i];
                bool right = _positions[i] == LabelPositions.TopRight || _positions[i] == LabelPositions.BottomRight;
                double left = right ? MainBarWidth : 0;
                SetLeft(label, left);
                SetTop(label, 0);
                width = Math.Max(width, left + label.DesiredSize.Width);
                height = Math.Max(height, label.DesiredSize.Height);
            }
            Width = width;
            Height = height;
        }
    }
}
