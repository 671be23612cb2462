/*
 * Base class for layout-side nodes. It turns every INode and IElement member into an abstract
 * member, so each subclass decides where its bounds, links and data come from. It supplies no-op
 * Update hooks, a GetBounds that reads Bounds, and a settable IsVirtual flag.
 */
using System.Collections.Generic;
using System.Windows;
using IxvoTran.Layout;

namespace IxvoTran.Diagramming.Layout
{
	internal abstract class AbstractFCNode : INode, IElement, IFactoryObject
	{
		/// <summary>
		/// Backs IsVirtual and starts out false until a caller sets it.
		/// </summary>
		private bool _isVirtual;
	
		#region IElement Membres

		public abstract void Finalize(IFactory factory);

		#endregion

		#region INode Membres
		
		public abstract Rect Bounds
		{
			get;
			set;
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
		
		public abstract IDictionary<object, object> Traits
		{
			get;
		}
		
		public abstract double Weight
		{
			get;
		}
		
		public abstract IDictionary<object, object> RuntimeData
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

		public virtual void Update()
		{
		}
		
		public virtual void UpdateFromSource()
		{
		}

		/// <summary>
		/// Reads the abstract Bounds, so a subclass that overrides Bounds also changes this result.
		/// </summary>
		public virtual Rect GetBounds()
		{
			return Bounds;
		}
		
		public abstract string Text
		{
			get;
			set;
		}

		public virtual bool IsVirtual
		{
			get { return _isVirtual; }
			set { _isVirtual = value; }
		}
		#endregion
	}
}
