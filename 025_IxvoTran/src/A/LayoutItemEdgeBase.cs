/*
 * Abstract base for layout edges. It keeps the bookkeeping every edge carries: a use counter, a
 * mark object, and the virtual and modified flags. It declares the geometry, endpoint and data
 * members that LinkItemEdge and VirtualItemEdge implement. QVF is the hook through which new
 * points arrive, and its base body only sets IsModified.
 */
using System.Windows;
using IxvoTran.Geometry2D;
using System.Collections;
using System.Collections.Generic;

namespace A {
	internal abstract class LayoutItemEdgeBase : UI, HR, JI, ZEF {

		int useCounter;
		object mark;
		bool isVirtual;
		bool isModified;

		/// <summary>
		/// Overrides call this after storing the points. The IsModified flag it sets later makes
		/// LinkItemEdge.AVF rewrite every control point, and makes LayoutItemGraph.GetBounds
		/// include the points.
		/// </summary>
		public virtual void QVF(ArrayList points) {
			isModified = true;
		}

		public virtual void AVF() {
			AVF(0, 0);
		}

		public abstract void AVF(double offsetX, double offsetY);
		public abstract void DVF();
		public abstract WI PCF(WI node);
		public abstract bool FCF(Rect bounds);
		public abstract void OXF(MEF factory);


		public bool IsVirtual {
			get {
				return isVirtual;
			}
			set {
				isVirtual = value;
			}
		}

		public bool IsModified {
			get {
				return isModified;
			}
			set {
				isModified = value;
			}
		}

		public int UseCounter {
			get {
				return useCounter;
			}
			set {
				useCounter = value;
			}
		}

		public object Mark {
			get {
				return mark;
			}
			set {
				mark = value;
			}
		}

		public abstract WI Origin {
			get;
		}

		public abstract WI Destination {
			get;
		}

		public virtual bool OriginAnchored {
			get {
				return false;
			}
		}

		public virtual bool DestinationAnchored {
			get {
				return false;
			}
		}

		public abstract RI Points {
			get;
			set;
		}

		public abstract ER VCF();
		public abstract void CCF(System.Collections.Generic.List<PointI> points, ER data, RI linkPoints);
		public abstract Rect NVF();

		public abstract IDictionary Traits {
			get;
		}

		public abstract double Weight {
			get;
		}

		public abstract IDictionary RuntimeData {
			get;
		}

		public abstract object Owner {
			get;
		}

		public abstract bool IsFrozen {
			get;
		}

		public abstract bool IgnoreLayout {
			get;
		}

	}

}
