using System;
using System.Drawing;

/// <summary>
/// Stores item image and bounds.
/// </summary>
internal sealed class ItemVisualCache : IDisposable 
{
	private System.Drawing.Image image;
	private Rectangle? bounds;

	/// <summary>
	/// Constructs an item image object.
	/// </summary>
	public ItemVisualCache()
	{
		this.image = null;
		// An empty nullable marks the bounds as undefined until Bounds is set.
		this.bounds = new Rectangle?();
	}

	/// <summary>
	/// Disposes an item image.
	/// </summary>
	public void Dispose()
	{
		ClearVisuals();
		ClearBounds();
	}

	/// <summary>
	/// Gets or sets the visuals of an item.
	/// </summary>
	public System.Drawing.Image Visuals
	{
		get
		{
			return this.image;
		}
		set
		{
			// The previous image is disposed before the new one is stored, so the cache owns and
			// releases every image assigned to it.
			ClearVisuals();
			this.image = value;
		}
	}

	/// <summary>
	/// Determines whether the image is valid for display.
	/// </summary>
	/// <param name="bounds">Where the item would be displayed.</param>
	/// <returns>True if the visuals are valid, false otherwise.</returns>
	public bool HasSameSize(Rectangle bounds)
	{
		if (this.image == null)
			return false;

		if (this.image.Size != bounds.Size)
			return false;

		return true;
	}

	/// <summary>
	/// Disposes the item visuals.
	/// </summary>
	public void ClearVisuals()
	{
		if (this.image != null)
		{
			this.image.Dispose();
			this.image = null;
		}
	}

	/// <summary>
	/// Gets or sets the item bounds.
	/// </summary>
	public Rectangle Bounds
	{
		get
		{
			// Casting an empty nullable throws, so check IsBoundsValid before reading Bounds.
			return (Rectangle)bounds;
		}
		set
		{
			ClearBounds();
			bounds = value;
		}
	}

	/// <summary>
	/// Undefines the bounds.
	/// </summary>
	public void ClearBounds()
	{
		bounds = new Rectangle?();
	}

	/// <summary>
	/// Gets a value indicating whether the bounds are defined.
	/// </summary>
	public bool IsBoundsValid
	{
		get { return this.bounds != null; }
	}
}
