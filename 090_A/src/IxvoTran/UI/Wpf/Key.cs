using System;

namespace IxvoTran.UI.Wpf
{
	/// <summary>
	/// Base of the keys of a <see cref="KeyboardLayout"/>: place and size in layout units, a label
	/// (Content) or image, and whether the key is locked down. A derived key sends its input through
	/// the keyboard platform in <see cref="Send"/> and refreshes its label in ApplyAppearance.
	/// </summary>
	[Serializable]
	public abstract class Key : ICloneable
	{
		/// <summary>The keys the keyboard compares a pressed key with.</summary>
		public static readonly SpecialKey Esc = new SpecialKey(0x1B, "Esc");
		public static readonly SpecialKey Shift = new SpecialKey(0x10, "Shift");
		public static readonly SpecialKey Ctrl = new SpecialKey(0x11, "Ctrl");
		public static readonly SpecialKey Alt = new SpecialKey(0x12, "Alt");
		public static readonly SpecialKey CapsLock = new SpecialKey(0x14, "Caps");

		protected Key()
		{
			Width = 40;
			Height = 40;
		}

		/// <summary>Gets or sets the key's left edge in layout units.</summary>
		public double Left { get; set; }

		/// <summary>Gets or sets the key's top edge in layout units.</summary>
		public double Top { get; set; }

		/// <summary>Gets or sets the key's width in layout units.</summary>
		public double Width { get; set; }

		/// <summary>Gets or sets the key's height in layout units.</summary>
		public double Height { get; set; }

		/// <summary>Gets or sets the label shown on the key; a regular key types it when set.</summary>
		public object Content { get; set; }

		/// <summary>Gets or sets the image (pack URI or file path) drawn on the key instead of its label.</summary>
		public string Image { get; set; }

		/// <summary>Gets whether the key is locked down (a held modifier or an active lock key).</summary>
		public bool IsLocked { get; internal set; }

		/// <summary>Sends the key's input to the focused element.</summary>
		/// <param name="releaseSpecialKeys">Whether held modifier keys are released afterwards.</param>
		public abstract void Send(bool releaseSpecialKeys);

		public abstract object Clone();

		/// <summary>Copies the place, size, label and image to another key.</summary>
		protected void Copy(Key key)
		{
			key.Left = Left;
			key.Top = Top;
			key.Width = Width;
			key.Height = Height;
			key.Content = Content;
			key.Image = Image;
		}

		/// <summary>Updates the key's label and lock state from the keyboard and its platform.</summary>
		internal virtual void ApplyAppearance(KeyboardState state)
		{
		}

		/// <summary>The text drawn on the key.</summary>
		internal virtual string Label
		{
			get { return Content != null ? Content.ToString() : null; }
		}
	}
}
