namespace IxvoTran.Drawing
{
	/// <summary>
	/// Specifies how a clipping region is modified by the <see cref="IGraphics.SetClip(Rectangle, CombineMode)"/> method.
	/// </summary>
	/// <remarks>
	/// <para>The <see cref="Replace"/> mode replaces the existing region with the new region.</para>
	/// <para>The <see cref="Intersect"/> merge creates a new region that is the intersection of the new region and the existing region.</para>
	/// <para>The <see cref="Union"/> merge creates a new region that is the combination of the new region and the existing
	/// region.</para>
	/// <para>The <see cref="Xor"/> merge creates a new region that is the result of combining the existing region and the new region.</para>
	/// <para>The <see cref="Exclude"/> merge creates a new region that is the result of excluding the new region from the
	/// existing region.</para>
	/// <para>The <see cref="Complement"/> merge creates a new region that is the result of excluding the existing region from the
	/// new region.</para>
	/// </remarks>
	public enum CombineMode
	{
		/// <summary>The new region has no affect on the existing region.</summary>
		Replace,
		/// <summary>The new region is the intersection of the new region and the existing region.</summary>
		Intersect,
		/// <summary>The new region is the combination of the new region and the existing region.</summary>
		Union,
		/// <summary>The new region is the result of combining the existing region and the new region.</summary>
		Xor,
		/// <summary>The new region is the result of excluding the new region from the existing region.</summary>
		Exclude,
		/// <summary>The new region is the result of excluding the existing region from the new region.</summary>
		Complement,
	}
}
