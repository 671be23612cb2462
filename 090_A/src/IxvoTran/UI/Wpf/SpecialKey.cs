using System;

namespace IxvoTran.UI.Wpf
{
	/// <summary>
	/// A key that sends its virtual key as a key press: Enter, Tab, Backspace, Esc, Space, and the
	/// modifier and lock keys, which the platform toggles and the key shows as locked.
	/// </summary>
	[Serializable]
	public sealed class SpecialKey : Key
	{
		public SpecialKey()
		{
		}

		public SpecialKey(int virtualKey, object content)
		{
			VirtualKey = virtualKey;
			Content = content;
		}

		/// <summary>Gets or sets the virtual key code the key sends.</summary>
		public int VirtualKey { get; set; }

		/// <summary>Gets whether the key is Shift, Ctrl or Alt, which stay down for the next key.</summary>
		internal bool IsModifier
		{
			get { return Equals(Shift) || Equals(Ctrl) || Equals(Alt); }
		}

		public override void Send(bool releaseSpecialKeys)
		{
			KeyboardPlatform platform = KeyboardPlatform.CurrentPlatform;
			platform.SendKeyPress((byte)VirtualKey);
			IsLocked = platform.IsKeyDown((byte)VirtualKey);

			if (releaseSpecialKeys && !IsModifier)
				platform.ClearState();
		}

		public override object Clone()
		{
			SpecialKey key = new SpecialKey(VirtualKey, Content);
			Copy(key);
			return key;
		}

		/// <summary>
		/// Special keys are equal when they send the same virtual key, whatever their label.
		/// </summary>
		public override bool Equals(object obj)
		{
			SpecialKey key = obj as SpecialKey;
			return key != null && VirtualKey == key.VirtualKey;
		}

		public override int GetHashCode()
		{
			return VirtualKey;
		}

		internal override void ApplyAppearance(KeyboardState state)
		{
			IsLocked = KeyboardPlatform.CurrentPlatform.IsKeyDown((byte)VirtualKey);
		}
	}
}
