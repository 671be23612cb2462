using System.Collections.Generic;
using IxvoTran.Layout;
using TNode = IxvoTran.Layout.INode;
using TDiagramItem = IxvoTran.Layout.INode;
using TLink = IxvoTran.Layout.ILink;
using TNodeCollection = IxvoTran.Layout.NodeCollection;
using TLinkCollection = IxvoTran.Layout.LinkCollection;
using Windows.Foundation;

namespace IxvoTran.Diagramming
{
	namespace Layout
	{
		/// <summary>
		/// Base class for links handed to the layout and routing engines. hew records whether
		/// points have been assigned through __n216a6bbd2653609466e44d1a.
		/// </summary>
		internal abstract class AbstractFCLink : TLink, Routable, IElement, IFactoryObject
		{
			public abstract TNode hem { get; }

			public abstract TNode hen { get; }

			public abstract List<Point> heo { get; set; }

			public bool hes { get; set; }

			public abstract void __n41f1205f05fa29770b205afe(IFactory factory);

			/// <summary>
			/// The base override only marks the points as set. Overrides that store the points
			/// should still call it so that hew reports true.
			/// </summary>
			public virtual void __n216a6bbd2653609466e44d1a(List<Point> points)
			{
				pointsSet = true;
			}
			public abstract void __nf5f5dfa21fe4b9119a22ef64();
			public abstract void __n2ea3194cddcc1440ce9a69e7();
			public abstract TNode __naa52cd823b66ae2f51565341(TNode node);
			public abstract bool __nf57e52b7ec7ef1769e3d6222(Rect rect);
			public abstract RouteDescriptor __n8bb086125749b84f96ba5c06();
			public abstract void __n1ffad09302ebe76872c58430(List<PointI> gridPoints, RouteDescriptor route, List<Point> points);
			public abstract Rect GetBounds();
			public abstract IDictionary<object, object> hep { get; }
			public abstract double heq { get; }
			public abstract IDictionary<object, object> her { get; }
			public abstract object het { get; }

			public abstract bool heu { get; }

			public abstract bool hev { get; }

			public bool hew
			{
				get
				{
					return pointsSet;
				}

				// Setting this to false lets the next assignment be detected again.
				set
				{
					pointsSet = value;
				}
			}

			bool pointsSet;

#if UWP
			// The engine's ILink members are these hidden-named ones (as the WPF AbstractFCLink's
			// Origin, Destination, Points, GetOppositeNode and Weight), under each name it calls.
			List<Point> TLink.Points { get { return this.heo; } }
			List<Point> TLink.Route { get { return this.heo; } }
			List<Point> TLink.ControlPoints { get { return this.heo; } }
			TNode TLink.Origin { get { return this.hem; } }
			TNode TLink.From { get { return this.hem; } }
			TNode TLink.Destination { get { return this.hen; } }
			TNode TLink.To { get { return this.hen; } }
			TNode TLink.DestNode { get { return this.hen; } }
			TNode TLink.OtherNode(TNode node) { return this.__naa52cd823b66ae2f51565341(node); }
			double TLink.Weight { get { return this.heq; } }

			// The model's router asks for the descriptor and hands the route's points back in its
			// own point list.
			RouteDescriptor Routable.CreateRouteDescriptor() { return this.__n8bb086125749b84f96ba5c06(); }

			void Routable.ApplyRoute(List<PointI> routePoints, RouteDescriptor routeDescriptor, IxvoTran.Layout.PointList resultPoints)
			{
				List<Point> points = new List<Point>();
				this.__n1ffad09302ebe76872c58430(routePoints, routeDescriptor, points);
				foreach (Point point in points)
					resultPoints.Add(new Microsoft.Maui.Graphics.Point(point.X, point.Y));
			}
#endif
		}
	}
}
