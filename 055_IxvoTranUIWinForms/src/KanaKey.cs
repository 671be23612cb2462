using System.Xml.Serialization;

namespace IxvoTran.UI.WinForms
{
	/// <summary>
	/// A key that produces native Unicode characters.
	/// </summary>
	public sealed class KanaKey : Key
	{

		/// <summary>
		/// Initializes a new instance of the KanaKey class.
		/// </summary>
		public KanaKey() : base()
		{
			Width = 40;
			Height = 40;
		}

		/// <summary>
		/// Initializes a new instance of the KanaKey class.
		/// </summary>
		public KanaKey(char character) : this()
		{
			Character = character;
		}

		/// <summary>
		/// Initializes a new instance of the KanaKey class.
		/// </summary>
		public KanaKey(char character, char smallLetter) : this()
		{
			// Assigning the fields directly skips the property setters and their SendPropertyChanged notifications
			// during construction.
			this.character = character;
			this.smallLetter = smallLetter;
		}

		/// <summary>
		/// Initializes a new instance of the KanaKey class.
		/// </summary>
		public KanaKey(char character, object content) : this(character)
		{
			Content = content;
		}

		/// <summary>
		/// Initializes a new instance of the KanaKey class.
		/// </summary>
		public KanaKey(char character, char smallLetter, object content) : this(character, smallLetter)
		{
			Content = content;
		}

		private char character;

		/// <summary>
		/// Gets or sets the uppercase character produced on mouse down event.
		/// </summary>
		public char Character
		{
			get => this.character;
			set
			{
				this.character = value;

				this.SendPropertyChanged(StringLookup.GetString(23805));
				this.SendPropertyChanged(StringLookup.GetString(22771));
				this.SendPropertyChanged(StringLookup.GetString(22547));
			}
		}

		private char? smallLetter;

		/// <summary>
		/// Gets or sets the lowercase character produced on mouse down event.
		/// </summary>
		public char? SmallLetter
		{
			get => this.smallLetter;
			set
			{
				this.smallLetter = value;

				this.SendPropertyChanged(StringLookup.GetString(23199));
				this.SendPropertyChanged(StringLookup.GetString(23173));
				this.SendPropertyChanged(StringLookup.GetString(23219));
			}
		}

		/// <summary>
		/// Gets lower case
		/// </summary>
		[XmlIgnore]
		public char LowerCase
		{
			// With no small letter set, LowerCase falls back to the full-size character, so both
			// cases then type the same kana.
			get => this.smallLetter ?? this.character;
		}

		/// <summary>
		/// Gets upper case
		/// </summary>
		[XmlIgnore]
		public char UpperCase
		{
			get => this.character;
		}

		private int repeat = 1;

		/// <summary>
		/// Gets or sets the number of times the character is sent.
		/// </summary>
		public int Repeat
		{
			get => this.repeat;
			set
			{
				this.repeat = value;

				this.SendPropertyChanged(StringLookup.GetString(23201));
			}
		}

		/// <summary>
		/// Sends the unicode character.
		/// </summary>
		public override void Send(bool releaseModifiers)
		{
			// Only Character is sent, never SmallLetter; with Repeat at zero or below nothing is
			// typed, though modifiers are still released when asked.
			for (int i = 0; i < Repeat; i++)
				NativeMethods.Send(character);

			// Modifiers are released once, after every repeat, so all copies are typed with the
			// same modifier state.
			if (releaseModifiers)
				NativeMethods.ModKeyUp();
		}

		/// <summary>
		/// Creates a new instance of the KanaKey class as copy of this instance.
		/// </summary>
		public override object Clone()
		{
			KanaKey key = new KanaKey(character, Content);

			Copy(key);

			// Reassigning the fields after Copy restores the character and small letter in case
			// Copy overwrote them.
			key.character = character;
			key.smallLetter = smallLetter;

			key.Repeat = repeat;

			return key;
		}

		public override bool Equals(object obj)
		{
			if (!(obj is KanaKey kk))
				return false;

			// Repeat, Content and the voiced-sound flags are left out, so keys that differ only in
			// those compare equal.
			return Character == kk.Character && smallLetter == kk.smallLetter;
		}

		public override int GetHashCode()
		{
			// Only Character is hashed, which stays consistent with Equals because equal keys
			// always share Character.
			return Character.GetHashCode();
		}

		private bool isDakuten = false;

		public bool IsDakuten
		{
			get => isDakuten;
			set => isDakuten = value;
		}

		private bool isHandakuten = false;

		public bool IsHandakuten
		{
			get => isHandakuten;
			set => isHandakuten = value;
		}
	}
}
