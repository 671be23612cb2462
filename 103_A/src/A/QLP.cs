using System;
using IxvoTran.Charting.Wpf;

namespace         A
{
    /// <summary>
    /// Marks a chart type enum member with its line type.
    /// </summary>
    internal class QLP : Attribute
    {
        public QLP(LineType type)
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
