using System;
using System.Collections;
using System.Collections.Generic;
using IxvoTran.Animations;
using Microsoft.Maui.Graphics;

#region LayoutElement

/// <summary>
/// Represents an entity that must be positioned by a layout algorithm.
/// </summary>
internal abstract partial class LayoutElement : ITreeMapNode, IAnnotatedElement, IComparable<ITreeMapNode>, ILayoutHost
{
	private bool flagged;

	/// <summary>
	/// Attaches the element to a layout context.
	/// </summary>
	public abstract void Attach(ILayoutContext context);

	public abstract EdgeCollection2 styleInfo
	{
		get;
	}

	public abstract EdgeCollection2 OutLinkSet
	{
		get;
	}

	public abstract Rect Bounds
	{
		get;
		set;
	}

	public abstract Point position
	{
		get;
		set;
	}

	public abstract ITreeMapNode parent
	{
		get;
	}

	public abstract NodeCollection children
	{
		get;
	}

	public abstract IDictionary tags
	{
		get;
	}

	public abstract double weight
	{
		get;
	}

	public abstract IDictionary data
	{
		get;
	}

	/// <summary>
	/// Gets the underlying diagram item.
	/// </summary>
	public abstract object SourceItem
	{
		get;
	}

	public abstract bool IsLeaf
	{
		get;
	}

	public abstract bool IsRoot
	{
		get;
	}

	public abstract int CompareTo(ITreeMapNode other);

	public abstract string label
	{
		get;
	}

	protected LayoutElement()
	{
	}

	/// <summary>
	/// Relocates the element without offset.
	/// </summary>
	public void Relocate()
	{
		// Absolute placement with zero offsets.
		RelocateTo(false, 0, 0);
	}

	/// <summary>
	/// The base does nothing, and subclasses that move diagram items override it.
	/// </summary>
	public virtual void RelocateTo(bool relative, double offsetX, double offsetY)
	{
	}

	/// <summary>
	/// Subclasses add their animations to the supplied list. The caller starts them.
	/// </summary>
	public virtual void RelocateAnimated(bool relative, double offsetX, double offsetY, AnimationOptions options, List<Animation> animations)
	{
	}

	/// <summary>
	/// Re-reads information that may be changed by a previous layout.
	/// </summary>
	public virtual void Refresh()
	{
	}

	public virtual Rect GetBounds2()
	{
		// By default this returns Bounds unchanged.
		return Bounds;
	}

	/// <summary>
	/// False until set, and it is not reset by this class.
	/// </summary>
	public virtual bool isFlagged
	{
		get { return flagged; }
		set { flagged = value; }
	}
}
#endregion
