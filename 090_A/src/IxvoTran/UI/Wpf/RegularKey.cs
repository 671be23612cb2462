using System;

namespace IxvoTran.UI.Wpf
{
	/// <summary>
	/// A key that types a character: its Content when set, else the label of its virtual key in the
	/// platform's current layout and modifier state (a, A, 1, ! ...).
	/// </summary>
	[Serializable]
	public sealed class RegularKey : Key
	{
		public RegularKey()
		{
		}

		public RegularKey(int virtualKey)
		{
			VirtualKey = virtualKey;
		}

		public RegularKey(int virtualKey, object content)
			: this(virtualKey)
		{
			Content = content;
		}

		/// <summary>Gets or sets the virtual key code whose label the key types.</summary>
		public int VirtualKey { get; set; }

		internal override string Label
		{
			get { return base.Label ?? mCurrentCase; }
		}

		public override void Send(bool releaseSpecialKeys)
		{
			KeyboardPlatform platform = KeyboardPlatform.CurrentPlatform;
			if (Content != null)
				platform.SendText(Content.ToString());
			else
				platform.SendKeyPress((byte)VirtualKey);

			// Shift, Ctrl and Alt apply to one key; Caps Lock stays.
			if (releaseSpecialKeys)
				platform.ClearState();
		}

		public override object Clone()
		{
			RegularKey key = new RegularKey(VirtualKey);
			Copy(key);
			return key;
		}

		public override bool Equals(object obj)
		{
			RegularKey key = obj as RegularKey;
			return key != null && VirtualKey == key.VirtualKey && Equals(Content, key.Content);
		}

		public override int GetHashCode()
		{
			return Content != null ? Content.GetHashCode() * 397 ^ VirtualKey : VirtualKey;
		}

		internal override void ApplyAppearance(KeyboardState state)
		{
			mCurrentCase = KeyboardPlatform.CurrentPlatform.GetKeyInfo((byte)VirtualKey).VisualIO;
		}

		[NonSerialized]
		private string mCurrentCase;
	}
}
