/*
 * Immutable record of one path point and its one-byte kind, set in the constructor and read back
 * through getters; PathParser adds these to its descriptor list.
 */
using System;
using System.Windows;

namespace A
{
    internal class PathDecriptorData
    {
        private Point point;
        private byte type;

        public PathDecriptorData(Point point, byte type)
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
