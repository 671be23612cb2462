using System;

#if MAUI
using Microsoft.Maui.Graphics;
#else
using Xamarin.Forms;
#endif

namespace IxvoTran.Drawing
{
	/// <summary>
	/// Provides a base class for defining brush objects. The Brush class is abstract.
	/// </summary>
#if MAUI || XAMARIN
	public abstract class Brush : IEquatable<Brush>, IDisposable
#else
	public abstract class Brush : IEquatable<Brush>
#endif
	{
		/// <summary>
		/// Creates a copy of this instance.
		/// </summary>
		public abstract Brush Clone();

		/// <summary>
		/// Checks if this instance is equal to another one.
		/// </summary>
		/// <param name="other">The right-hand brush instance to compare to.</param>
		/// <returns>True if the instances are equal, otherwise false.</returns>
		public abstract bool Equals(Brush other);
		
		/// <summary>
		/// Used by the framework as a helper for brush creation.
		/// </summary>
		public abstract Color ToColor();

		/// <summary>
		/// Protected so only subclasses can create brushes.
		/// </summary>
		protected Brush()
		{ }

		/// <summary>
		/// Gets hash code for this instance.
		/// </summary>
		/// <returns>Instance hash code.</returns>
		public override int GetHashCode()
		{
			// Reference-based hash while Equals is left to subclasses; a subclass with value
			// equality needs a matching hash to work in hashed collections.
			return base.GetHashCode();
		}

		/// <summary>
		/// Checks if this instance is equal to an object.
		/// </summary>
		/// <param name="obj">The right-hand object to compare to.</param>
		/// <returns>True if the instances are equal, otherwise false.</returns>
		public override bool Equals(object obj)
		{
			// A non-Brush object reaches the abstract Equals as null, so implementations must
			// handle a null argument.
			return Equals(obj as Brush);
		}
#if MAUI || XAMARIN
		// The MAUI.Graphics objects hold nothing to release; the diagram model, shared with the GDI+
		// flavour, disposes of them in using blocks.
		public void Dispose()
		{
		}
#endif
	}
}
