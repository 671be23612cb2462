using System;

namespace IxvoTran.UI.Wpf
{
	/// <summary>
	/// A Key subclass that can be used to wrap around a layout ring.
	/// </summary>
	/// <remarks>
	/// <para>
	/// Use this class alongside a <see cref="NestedLayoutKey"/> in order
	/// to create keys that can switch between layouts at runtime.
	/// </para>
	/// <para>
	/// A keyboard may have multiple collections of keys, called "layout rings",
	/// located directly in the Keyboard's <see cref="Keyboard.Layouts"/> property.
	/// If any of these collections contains a key of this type, pressing it
	/// will switch the keyboard to the next layout in that layout ring.
	/// </para>
	/// </remarks>
	/// <seealso cref="NestedLayout"/>
	/// <seealso cref="NestedLayoutKey"/>
	[Serializable]
	public class LayoutRingKey : Key
	{
		/// <summary>
		/// Creates a new instance of the LayoutRingKey class.
		/// </summary>
		public LayoutRingKey()
		: base()
		{
			// no-op
		}

		/// <summary>
		/// Has no effect for a LayoutRingKey.
		/// </summary>
		/// <param name="releaseSpecialKeys">Has no effect.</param>
		public override void Send(bool releaseSpecialKeys)
		{
			// do nothing
		}

		/// <summary>
		/// Returns a clone of this instance.
		/// </summary>
		/// <returns>A copy of this LayoutRingKey.</returns>
		public override object Clone()
		{
			LayoutRingKey r = new LayoutRingKey();
			// Copies the shared Key state into the new instance; this class adds no fields of its
			// own.
			Copy(r);

			return r;
		}

		/// <summary>
		/// Indicates whether another object is equal to this key. Returns true
		/// if obj is a LayoutRingKey.
		/// </summary>
		/// <param name="obj">Object that should be compared to this key.</param>
		/// <returns>True if obj is a LayoutRingKey, false otherwise.</returns>
		override public bool Equals(object obj)
		{
			// Any two LayoutRingKeys are equal whatever their other properties, because the class
			// has no per-instance state to compare. The cast to Key picks the Key-typed
			// comparison.
			return (obj as LayoutRingKey) != (Key)(null);
		}

		/// <summary>
		/// Returns a hash code for this LayoutRingKey.
		/// </summary>
		/// <returns>A hash code for this LayoutRingKey.</returns>
		override public int GetHashCode()
		{
			// Matches Equals: every instance has the same hash, so equal keys always share a hash
			// code.
			return typeof(LayoutRingKey).GetHashCode();
		}

		internal override void ApplyAppearance(KeyboardState state)
		{
			// Without a keyboard state there is nothing to draw against, so the call is skipped.
			if (state != null)
				state.UpdateLayoutRingKeyAppearance(this);
		}
	}
}
