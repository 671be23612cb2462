/*
 * Pairs a point with a byte tag; PathParser fills its descriptor list with these.
 */
using System;
using System.Windows;

namespace A {
	class PathNode
	{
		public PathNode(Point point, byte type) { this.point = point; this.type = type; }
		public Point Point { get { return point; } }
		public byte Type { get { return type; } }
		Point point;
		byte type;
	}
}
