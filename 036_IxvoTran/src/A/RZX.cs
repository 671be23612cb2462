using System;
using System.Windows;

namespace A
{
    /// <summary>
    /// One descriptor entry: a point and its kind byte. The path builder writes 1 for on-curve
    /// points and 0 for control points.
    /// </summary>
    internal class RZX
    {
        private Point point;
        private byte type;

        public RZX(Point point, byte type)
        {
            this.point = point;
            this.type = type;
        }

        public Point Point
        {
            get
            {
                return point;
            }
        }

        public byte Type
        {
            get
            {
                return type;
            }
        }
    }
}
