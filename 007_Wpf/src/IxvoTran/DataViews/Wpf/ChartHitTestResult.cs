/*
 * Pairs a time with a data item from a chart hit test, readable publicly but settable only within
 * the assembly.
 */
using IxvoTran.UI.Wpf;
using System;
using System.Windows;
using System.Windows.Controls;

namespace IxvoTran.DataViews.Wpf
{
    public class ChartHitTestResult
    {
        private DateTime time;
        private object dataItem;
        public DateTime Time
        {
            get => time;
            internal set => time = value;
        }
        public object DataItem
        {
            get => dataItem;
            internal set => dataItem = value;
        }
    }
}
