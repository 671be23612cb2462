/*
 * Defines an attribute that attaches a charting-library line type to the member it marks.
 */
using System;
using IxvoTran.Charting.Wpf;

namespace         A
{
    internal class ChartLineTypeAttribute : Attribute
    {
        public ChartLineTypeAttribute(LineType type)
        {
            LineType = type;
        }

        public LineType LineType
        {
            get;
            set;
        }
    }

}
