/*
 * Defines an attribute that attaches a charting-library pie type to a marked member.
 */
using System;
using IxvoTran.Charting.Wpf;

namespace         A
{
    internal class ChartPieTypeAttribute : Attribute
    {
        public ChartPieTypeAttribute(PieType type)
        {
            PieType = type;
        }

        public PieType PieType
        {
            get;
            set;
        }
    }
}
