using System;
using IxvoTran.Charting.Wpf;

namespace         A
{
    /// <summary>
    /// Marks a chart type enum member with the bar orientation that ChartBarTypeConverter.W returns.
    /// </summary>
    internal class ChartBarTypeAttribute : Attribute
    {
        public ChartBarTypeAttribute(BarType type)
        {
            BarType = type;
        }

        public BarType BarType
        {
            get;
            set;
        }
    }

}
