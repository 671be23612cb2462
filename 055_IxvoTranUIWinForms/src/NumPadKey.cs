/*
 * A keypad key that stores a virtual-key code, derives a display label from it, and on Send
 * presses that code through native input. While NativeMethods.IsKeyLocked(0x90) reports true, Send
 * swaps ten codes for paired ones. Setting VirtualKey is the one place NumCase is refreshed.
 * Equals and GetHashCode compare only the code, so Content does not affect equality.
 */
using System;
using System.Windows.Forms;

namespace IxvoTran.UI.WinForms
{
	public sealed class NumPadKey : Key
	{
		/// <summary>
		/// Backing value for VirtualKey. The setter and Send cast it to byte, so only its low eight
		/// bits reach the native calls.
		/// </summary>
		int virtualKey;

		/// <summary>
		/// Leaves VirtualKey at 0 and NumCase null until VirtualKey is assigned.
		/// </summary>
		public NumPadKey()
		{
		}

		public NumPadKey(int virtualKey)
			:this()
		{
			// Assigns through the property so NumCase is computed too.
			this.VirtualKey = virtualKey;
		}

		public NumPadKey(int virtualKey, object content)
			: this(virtualKey)
		{
			this.Content = content;
		}

		public int VirtualKey
		{
			get { return virtualKey; }
			set
			{
				virtualKey = value;
				RaisePropertyChanged("VirtualKey");
				// Looked up first but only used when none of the eleven fixed codes below match.
				IxvoTran.UI.WinForms.VirtualKeyInfo info = IxvoTran.UI.WinForms.NativeMethods.GetVirtualKeyInfo((byte)this.virtualKey);
				if (this.virtualKey.Equals(0x2E)) //have to check manually, because system reads arrows as delete,numpad8..
				{
					this.NumCase = "Abc..";
					return;
				}
				if (this.virtualKey.Equals(0x23))
				{
					this.NumCase = "1";
					return;
				}
				if (this.virtualKey.Equals(0x024))
				{
					this.NumCase = "7";
					return;
				}
				if (this.virtualKey.Equals(0x2D))
				{
					this.NumCase = "0";
					return;
				}
				if (this.virtualKey.Equals(0x028))
				{
					this.NumCase = "2";
					return;
				}
				if (this.virtualKey.Equals(0x25))
				{
					this.NumCase = "4";
					return;
				}
				if (this.virtualKey.Equals(0x27))
				{
					this.NumCase = "6";
					return;
				}
				if (this.virtualKey.Equals(0x26))
				{
					this.NumCase = "8";
					return;
				}
				if (this.virtualKey.Equals(0x22))
				{
					this.NumCase = "3";
					return;
				}
				if (this.virtualKey.Equals(0x21))
				{
					this.NumCase = "9";
					return;
				}
				if (this.virtualKey.Equals(0x65))
				{
					this.NumCase = "5";
					return;
				}
				// Any code not listed above takes the label reported by the native lookup.
				this.NumCase = info.Translated;
			}
		}

		string numCase;

		public string NumCase
		{
			get { return numCase; }
			set
			{
				numCase = value;
				RaisePropertyChanged("NumCase");
			}
		}

		public override int GetHashCode()
		{
			return this.VirtualKey.GetHashCode();
		}

		//Unfortunatelly SendKey.SendWait doesn't allows to distincnt numpad and digits on keyboard. So P/Invoke is required with direct virtual key input
		public override void Send(bool releaseModifiers)
		{
			byte virtualKeyInput = (byte)this.virtualKey;
			// While that lock reports true, each code handled in the setter except 0x65 is
			// replaced by its paired code. Other codes, and every code while unlocked, are sent
			// unchanged.
			if (IxvoTran.UI.WinForms.NativeMethods.IsKeyLocked(0x90))
			{
				if (this.virtualKey.Equals(0x2E))
				{
						virtualKeyInput = 0x6E;
				}
				else if (this.virtualKey.Equals(0x23))
				{
					virtualKeyInput = 0x61;
				}
				else if (this.virtualKey.Equals(0x024))
				{
					virtualKeyInput = 0x67;
				}
				else if (this.virtualKey.Equals(0x2D))
				{
					virtualKeyInput = 0x60;
				}
				else if (this.virtualKey.Equals(0x028))
				{
					virtualKeyInput = 0x62;
				}
				else if (this.virtualKey.Equals(0x25))
				{
					virtualKeyInput = 0x64;
				}
				else if (this.virtualKey.Equals(0x27))
				{
					virtualKeyInput = 0x66;
				}
				else if (this.virtualKey.Equals(0x26))
				{
					virtualKeyInput = 0x68;
				}
				else if (this.virtualKey.Equals(0x22))
				{
					virtualKeyInput = 0x63;
				}
				else if (this.virtualKey.Equals(0x21))
				{
					virtualKeyInput = 0x69;
				}
			}
			// Sends the possibly substituted code; for example, 0x23 goes out as 0x61 while
			// locked.
			IxvoTran.UI.WinForms.NativeMethods.SimulateKeyDown(virtualKeyInput);
		}

		public override object Clone()
		{
			// Building through the constructor recomputes NumCase from the code instead of copying
			// it.
			NumPadKey result = new NumPadKey(this.virtualKey, this.Content);
			this.Copy(result);
			return result;
		}

		public override bool Equals(object obj)
		{
			NumPadKey key = obj as NumPadKey;
			if (key == null)
				return false;
			// Matches GetHashCode, which also uses only VirtualKey, so equal keys hash alike.
			return this.VirtualKey == key.VirtualKey;
		}
	}
}
