/*
 * Abstract base for layout-graph nodes that fit diagram items to the layout engine's INode
 * contract. Almost every member is left to a subclass. The parameterless Update calls the
 * three-argument overload with no resize and a zero offset. Both Update overloads and
 * UpdateFromSource do nothing unless a subclass overrides them.
 */
extern alias common;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows;
using common::IxvoTran.Animations;
using IxvoTran.Diagramming.Wpf.Visitors;
using IxvoTran.Layout;

using Point3D = System.Windows.Media.Media3D.Point3D;

namespace IxvoTran.Diagramming.Wpf.Layout
{
	using Animation = common::IxvoTran.Animations.Animation;
	internal abstract class AbstractFCNode : INode, IElement, IComparable<INode>, IFactoryObject
	{
		/// <summary>
		/// A factory calls this once the object has been created, so the node can ask that same
		/// factory for its links and related nodes.
		/// </summary>
		public abstract void Finalize(IFactory factory);
		
		public void Update()
		{
			Update(false, 0, 0);
		}

		public virtual void Update(bool updateSize, double dx, double dy)
		{
		}

		public virtual void Update(bool updateSize, double dx, double dy, AnimationOptions animationOptions, List<Animation> animations)
		{
		}

		public virtual void UpdateFromSource()
		{
		}

		public Point3D? Position3D { get; set; }

		public abstract Rect Bounds
		{
			get;
			set;
		}

		public virtual Rect GetBounds()
		{
			return this.Bounds;
		}

		public abstract LinkCollection OutLinks
		{
			get;
		}

		public abstract LinkCollection InLinks
		{
			get;
		}

		public abstract Point Center
		{
			get;
			set;
		}

		public abstract INode Master
		{
			get;
		}

		public abstract NodeCollection Subordinates
		{
			get;
		}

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
		
		/// <summary>
		/// IsVirtual is the only state kept at this level; it starts as false and subclasses may
		/// override it.
		/// </summary>
		public virtual bool IsVirtual
		{
			get { return _isVirtual; }
			set { _isVirtual = value; }
		}
		private bool _isVirtual;

		public abstract int CompareTo(INode other);
	}
}
