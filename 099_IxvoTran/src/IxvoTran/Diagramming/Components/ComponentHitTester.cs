/*
 * Finds the component under a point. Each enabled, hit-test-visible component whose Bounds contain
 * the point is recorded, and the point is shifted into that component's local coordinates.
 * LeaveVisit shifts it back.
 */
using System;
using System.Collections.Generic;
using IxvoTran.Diagramming;
using System.Drawing;

namespace IxvoTran.Diagramming.Components
{
	internal class ComponentHitTester : IComponentVisitor
	{
		PointF point;
		List<ComponentBase> hitComponents;

		public ComponentHitTester(PointF p)
		{
			this.point = p;
			this.hitComponents = new List<ComponentBase>();
		}

		#region IComponentVisitor Members

		public virtual bool EnterVisit(ComponentBase component)
		{
			if (component.Bounds.Contains(point))
			{
				if (component.IsHitTestVisible && component.IsEnabled)
				{
					hitComponents.Add(component);
					// For example, point (50,40) inside bounds at (10,20) becomes (40,20).
					point.X -= component.Bounds.X;
					point.Y -= component.Bounds.Y;
					return true;
				}
			}

			return false;
		}

		public virtual void LeaveVisit(ComponentBase component)
		{
			point.X += component.Bounds.X;
			point.Y += component.Bounds.Y;
		}

		#endregion

		public ComponentBase HitComponent
		{
			get
			{
				// Children are recorded after their container, so the last entry wins; null if
				// nothing was hit.
				if (hitComponents.Count > 0)
					return hitComponents[hitComponents.Count - 1];
				else
					return null;
			}
		}
	}
}
