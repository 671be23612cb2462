/*
 * A plain mutable holder that pairs a display name with a background brush and a hatch style. Each
 * property only reads or writes its backing field, with no checks or change notification.
 */
using System.Windows.Media;

namespace IxvoTran.Common.Wpf
{
    class BoxFillItem
    {
        string name;
        Brush background;
        IxvoTran.Spreadsheet.Wpf.HatchStyle hatchStyle;

        public BoxFillItem()
        {
        }

        public string Name
        {
            get { return name; }
            set { name = value; }
        }

        public Brush Background
        {
            get { return background; }
            set { background = value; }
        }

        public IxvoTran.Spreadsheet.Wpf.HatchStyle HatchStyle
        {
            get { return hatchStyle; }
            set { hatchStyle = value; }
        }
    }
}
