using System;
using System.Xml.Serialization;

namespace IxvoTran.UI.WinForms
{
	/// <summary>
	/// Encapsulates the properties associated with a Korean keyboard key.
	/// </summary>
	public sealed class HangulKey : Key
	{
		string mainHangulSymbol;
		string shiftedHangulSymbol;
		int keyRepeat = 1;

		/// <summary>
		/// Initialize a <b>HangulKey</b> instance.
		/// </summary>
		public HangulKey()
			: base()
		{
			Width = 40;
			Height = 40;
		}

		/// <summary>
		/// Initialize a <b>HangulKey</b> instance with a primary hangul character.
		/// </summary>
		/// <param name="mainHangulSymbol">The primary alphabetic character of the Key.</param>
		public HangulKey(char mainHangulSymbol)
			: this()
		{
			MainHangulSymbol = mainHangulSymbol.ToString();
		}

		/// <summary>
		/// Initialize a <b>HangulKey</b> instance with alphabetic characters.
		/// </summary>
		/// <param name="mainHangulSymbol">The primary alphabetic character of the Key.</param>
		/// <param name="shiftedHangulSymbol">The secondary alphabetic character of the Key.</param>
		public HangulKey(char mainHangulSymbol, char shiftedHangulSymbol)
			: this()
		{
			// These assign the fields directly, so no property-change notifications are raised.
			// The single-character constructor goes through MainHangulSymbol and does raise them.
			this.mainHangulSymbol = mainHangulSymbol.ToString();
			this.shiftedHangulSymbol = shiftedHangulSymbol.ToString();
		}

		/// <summary>
		/// Initialize a <b>HangulKey</b> instance with a primary hangul character and a content.
		/// </summary>
		/// <param name="mainHangulSymbol">The primary alphabetic character of the Key.</param>
		/// <param name="content">The label of the Key.</param>
		public HangulKey(char mainHangulSymbol, object content)
			: this(mainHangulSymbol)
		{
			Content = content;
		}

		/// <summary>
		/// Initialize a <b>HangulKey</b> instance with alphabetic characters and a content.
		/// </summary>
		/// <param name="mainHangulSymbol">The primary alphabetic character of the Key.</param>
		/// <param name="shiftedHangulSymbol">The secondary alphabetic character of the Key.</param>
		/// <param name="content">The label of the Key.</param>
		public HangulKey(char mainHangulSymbol, char shiftedHangulSymbol, object content)
			: this(mainHangulSymbol, shiftedHangulSymbol)
		{
			Content = content;
		}

		/// <summary>Gets or sets the primary alphabetic character of the Key.</summary>
		/// <returns>The primary alphabetic character of the Key.</returns>
		public string MainHangulSymbol
		{
			get
			{
				return mainHangulSymbol;
			}
			set
			{
				mainHangulSymbol = value;

				// LowerCase is derived from MainHangulSymbol, so both are announced.
				SendPropertyChanged("MainHangulSymbol");
				SendPropertyChanged("LowerCase");
			}
		}

		/// <summary>
		/// Gets or sets the secondary alphabetic character of the Key.
		/// If null, Shift + MainCharacter will be used.
		/// </summary>
		/// <returns>The secondary alphabetic character of the Key.</returns>
		public string ShiftedHangulSymbol
		{
			get
			{
				return shiftedHangulSymbol;
			}
			set
			{
				shiftedHangulSymbol = value;

				// MainHangulSymbol is used when null
				SendPropertyChanged("ShiftedHangulSymbol");
				SendPropertyChanged("UpperCase");
			}
		}

		/// <summary>Gets the character typed by the Key.</summary>
		/// <returns>The primary alphabetic character of the Key.</returns>
		[XmlIgnore()]
		public char LowerCase
		{
			// Throws when mainHangulSymbol is null or empty. Only the first character is used, so
			// "ab" types 'a'.
			get { return mainHangulSymbol[0]; }
		}

		/// <summary>Gets the character typed by the Key while Shift is pressed.</summary>
		/// <returns>If ShiftedCharacter is set, the secondary alphabetic character of the Key; otherwise, the primary alphabetic character of the Key.</returns>
		[XmlIgnore()]
		public char UpperCase
		{
			get
			{
				// A null or empty shifted symbol falls back to the main one. With main "x" and no
				// shifted symbol, UpperCase is 'x'.
				if (!String.IsNullOrEmpty(shiftedHangulSymbol))
					return shiftedHangulSymbol[0];
				else
					return mainHangulSymbol[0];
			}
		}

		/// <summary>
		/// Gets or sets the number of times Korean character will be typed.
		/// </summary>
		/// <returns>The number of times Key will be typed.</returns>
		public int Repeat
		{
			get { return keyRepeat; }
			set
			{
				keyRepeat = value;
				SendPropertyChanged("Repeat");
			}
		}

		/// <summary>
		/// Types the key in the target app.
		/// </summary>
		/// <param name="releaseModifiers">Set to true to unpress pressed modifier keys. Set to false to only toggle modifier keys.</param>
		public override void Send(bool releaseModifiers)
		{
			// Zero or a negative Repeat types nothing, but modifiers are still released below.
			for (int i = 0; i < Repeat; i++)
			{
				// Shift and Caps Lock are read fresh on every pass. Either one selects UpperCase,
				// and both together do not cancel each other out.
				if (!NativeMethods.ShiftDown && !NativeMethods.CapsLockDown)
					NativeMethods.Send(LowerCase);
				else
					NativeMethods.Send(UpperCase);
			}

			// Keyup modifier keys
			if (releaseModifiers)
			{
				// Release happens only after all repeats, so every repetition sees the same
				// modifier state.
				NativeMethods.ModKeyUp();
			}
		}

		/// <summary>
		/// Creates a <b>HangulKey</b>.
		/// </summary>
		/// <returns>HangulKey.</returns>
		public override object Clone()
		{
			// Indexing [0] throws on a key whose main symbol is null or empty.
			HangulKey key = new HangulKey(mainHangulSymbol[0], Content);

			// Copy runs before the field assignments, so the Hangul fields and Repeat win over
			// anything Copy sets.
			Copy(key);
			// The full string is restored here because the constructor kept only its first
			// character.
			key.mainHangulSymbol = mainHangulSymbol;
			key.shiftedHangulSymbol = shiftedHangulSymbol;
			key.Repeat = keyRepeat;
			return key;
		}

		/// <summary>
		/// Determines whether two <b>HangulKey</b> have the same value.
		/// </summary>
		/// <param name="obj">HangulKey to compare.</param>
		/// <returns>true if the two are equal.</returns>
		public override bool Equals(object obj)
		{
			HangulKey key = obj as HangulKey;
			if (key == (HangulKey)null)
				return false;

			// Repeat and Content are not compared, so keys that differ only in repeat count or
			// label are equal.
			return MainHangulSymbol == key.MainHangulSymbol &&
				ShiftedHangulSymbol == key.ShiftedHangulSymbol;
		}

		/// <summary>
		/// Returns a hash code for this HangulKey.
		/// </summary>
		/// <returns>The hash code of this HangulKey.</returns>
		public override int GetHashCode()
		{
			// Only the main symbol is hashed, which stays consistent with Equals. This throws when
			// MainHangulSymbol is null.
			return MainHangulSymbol.GetHashCode();
		}
	}
}
