/*
 * Key whose Send does nothing and whose appearance comes from KeyboardState.
 */
using System;

namespace IxvoTran.UI.WinForms
{
	[Serializable]
	public class LayoutRingKey : Key
	{
		public LayoutRingKey()
		{
		}

		public override void Send(bool releaseSpecialKeys)
		{
		}

		public override object Clone()
		{
			LayoutRingKey key = new LayoutRingKey();
			Copy(key);
			return key;
		}

		public override bool Equals(object obj)
		{
			// Any LayoutRingKey, including a derived one, equals any other, which fits the
			// constant type-based hash code.
			return obj as LayoutRingKey != null;
		}

		public override int GetHashCode()
		{
			return typeof(LayoutRingKey).GetHashCode();
		}

		public override void UpdateKey(KeyboardState keyboard)
		{
			if (keyboard != null)
				keyboard.UpdateLayoutRingKeyAppearance(this);
		}
	}
}
