using System;

using Xamarin.Forms;
using IxvoTran.Drawing;

namespace IxvoTran.Scheduling
{
    /// <summary>
    /// Represents event args of radial menu buttons.
    /// </summary>
    public class MenuButtonEventArgs : EventArgs
    {
        /// <summary>
        /// All values are set once in the constructor and are read-only afterwards.
        /// </summary>
        Item item;
        DateTime itemDate;
        Resource node;
        double x;
        double y;

        /// <summary>
        /// The constructor takes x and y before the resource, which differs from the order the
        /// properties are declared in.
        /// </summary>
        internal MenuButtonEventArgs(Item item, DateTime itemDate, double x, double y, Resource node)
        {
            this.Item = item;
            this.Date = itemDate;
            this.X = x;
            this.Y = y;
            this.Resource = node;
        }

        /// <summary>
        /// The item on which the button invoked on.
        /// </summary>
        public Item Item
        {
            get { return item; }
            private set { item = value; }
        }

        /// <summary>
        /// The date of the button.
        /// </summary>
        public DateTime Date
        {
            get { return itemDate; }
            private set { itemDate = value; }
        }

        /// <summary>
        /// The X of the button.
        /// </summary>
        public double X
        {
            get { return x; }
            private set { x = value; }
        }

        /// <summary>
        /// The Y of the button.
        /// </summary>
        public double Y
        {
            get { return y; }
            private set { y = value; }
        }

        /// <summary>
        /// The node on which the button invoked on.
        /// </summary>
        public Resource Resource
        {
            get { return node; }
            private set { node = value; }
        }

    }
}
