/*
 * Shared base for the link wrappers that layout algorithms work on. It declares the link, element,
 * routing and factory members that each concrete link supplies, and it holds bookkeeping state
 * that callers read and write directly: the virtual and modified flags, a use counter and a mark.
 */
using System.Collections;
using System.Collections.Generic;
using System.Windows;
using IxvoTran.Geometry2D;
using IxvoTran.Layout;

namespace IxvoTran.Diagramming.Wpf.Layout
{
	/// <summary>
	/// Base class of the link objects passed to the layout algorithms.
	/// </summary>
	internal abstract class AbstractFCLink : ILink, Routable, IElement, IFactoryObject
	{
		private bool _isVirtual;
		private bool _isModified;

		protected AbstractFCLink()
		{
		}

		public abstract void Finalize(IFactory factory);

		public abstract void Update(double dx, double dy);

		public abstract void UpdateFromSource();

		public abstract INode GetOppositeNode(INode aNode);

		public abstract bool Intersects(Rect rect);

		public abstract RouteDescriptor CreateRouteDescriptor();

		public abstract void ApplyRoute(List<PointI> routePoints,
			RouteDescriptor routeDescriptor, PointList resultPoints);

		public abstract Rect GetBounds();

		/// <summary>
		/// Marks the link as modified so that a later Update can tell new points were supplied.
		/// Overrides that store the points call this base version to set the flag.
		/// </summary>
		public virtual void SetPoints(ArrayList points)
		{
			_isModified = true;
		}

		/// <summary>
		/// Applies the stored geometry with no offset.
		/// </summary>
		public virtual void Update()
		{
			Update(0, 0);
		}

		#region ILink Members

		public abstract INode Origin
		{
			get;
		}

		public abstract INode Destination
		{
			get;
		}

		public abstract PointList Points
		{
			get;
			set;
		}

		#endregion

		#region IElement Members

		public abstract IDictionary Traits
		{
			get;
		}

		public abstract double Weight
		{
			get;
		}

		public abstract IDictionary RuntimeData
		{
			get;
		}

		#endregion

		#region IFactoryObject

		public abstract object Owner
		{
			get;
		}

		public abstract bool IsFrozen
		{
			get;
		}

		public abstract bool IgnoreLayout
		{
			get;
		}

		#endregion

		public bool IsVirtual
		{
			get { return _isVirtual; }
			set { _isVirtual = value; }
		}

		public bool IsModified
		{
			get { return _isModified; }
			set { _isModified = value; }
		}

		public int UseCounter
		{
			get;
			set;
		}

		public object Mark
		{
			get;
			set;
		}

		/// <summary>
		/// Both anchor flags default to false, and subclasses that wrap anchored diagram links
		/// override them.
		/// </summary>
		public virtual bool OriginAnchored
		{
			get
			{
				return false;
			}
		}

		public virtual bool DestinationAnchored
		{
			get
			{
				return false;
			}
		}
	}
}
