using System;
using System.ComponentModel;

namespace IxvoTran.Spreadsheet.Expressions 
{
	/// <summary>List of all error codes.</summary>
	[Serializable]
	class Error
		: Base
	{
		int code;
		string display;
		string message;

		/// <summary>Unrecognized name.</summary>
		public static readonly Error Name = new Error(5, "#NAME?");
		/// <summary>Invalid reference.</summary>
		public static readonly Error Ref = new Error(4, "#REF!");
		/// <summary>General error.</summary>
		public static readonly Error General = new Error(8, "#GENERAL!");
		/// <summary>Value has incorrect type.</summary>
		public static readonly Error Value = new Error(3, "#VALUE!");
		/// <summary>Invalid number.</summary>
		public static readonly Error Num = new Error(6, "#NUM!");
		/// <summary>Value not available.</summary>
		public static readonly Error NA = new Error(7, "#NA");
		/// <summary>Division by zero.</summary>
		public static readonly Error Div0 = new Error(2, "#DIV/0!");
		/// <summary>Spilt did not have enough empty space to fit result, the result was "spilled" onto the rest of data.</summary>
		public static readonly Error Spill = new Error(9, "#SPILL!");
		/// <summary>Empty cell has been referenced, that was expected to have value.</summary>
		public static readonly Error Null = new Error(1, "#NULL!");

		/// <summary>
		/// Initializing constructor.
		/// </summary>
		/// <param name="code">Error code. All errors are identified by number.</param>
		/// <param name="display">Display string that should be shown whenever this error occurs.</param>
		Error(int code, string display)
		{
			this.code = code;
			this.display = display;
		}

		/// <summary>
		/// Code and display are copied, so Error.Value.WithMessage("x") still equals Error.Value.
		/// </summary>
		public Error(Error baseError, string message)
		{
			this.code = baseError.Code;
			this.display = baseError.Display;
			this.message = message;
		}

		/// <summary>
		/// Initializing constructor.
		/// </summary>
		/// <param name="code">Error code. All errors are identified by number.</param>
		/// <param name="display">Display string that should be shown whenever this error occurs.</param>
		/// <param name="message">Additional message to be shown whenever this error occurs.</param>
		[EditorBrowsable(EditorBrowsableState.Advanced)]
		public Error(int code, string display, string message)
		{
			// A custom error whose code matches a built-in one equals that built-in error. A code
			// FromCode does not know maps back to null.
			this.code = code;
			this.display = display;
			this.message = message;
		}

		public override string ToString()
		{
			return display;
		}

		public override string ToString(string format, IFormatProvider formatProvider)
		{
			return display;
		}

		public override int GetHashCode()
		{
			return code.GetHashCode();
		}

		public override bool Equals(object obj)
		{
			// Equality and hashing use only the code. Errors that differ in message or display
			// therefore compare equal and share a hash.
			return (obj is Error) && (((Error)obj).code == code);
		}

		protected override int CompareTo(object obj)
		{
			if (!(obj is Error))
				throw new ArgumentException();

			// Errors are ordered by code, from Null (1) up to Spill (9).
			return code.CompareTo(((Error)obj).code);
		}
		
		/// <summary>
		/// Creates a new error with the specified message.
		/// </summary>
		public Error WithMessage(string message)
		{
			return new Error(this, message);
		}

		/// <summary>
		/// Creates a new error with the specified format string and parameters
		/// </summary>
		public Error WithMessage(string format, params object[] args)
		{
			// string.Format throws FormatException if the placeholders in format do not match
			// args.
			return new Error(this, string.Format(format, args));
		}

		/// <summary>
		/// This maps codes back to the shared instances, which carry no message. It returns null
		/// for 0, negatives and any code above 9.
		/// </summary>
		public static Error FromCode(int errorCode)
		{
			switch (errorCode)
			{
				case 1: return Null;
				case 2: return Div0;
				case 3: return Value;
				case 4: return Ref;
				case 5: return Name;
				case 6: return Num;
				case 7: return NA;
				case 8: return General;
				case 9: return Spill;
				default: return null;
			}
		}

		protected override Base ToError(IFormatProvider provider)
		{
			return this;
		}

		/// <summary>Unique identificator for this error.</summary>
		public int Code
		{
			get 
			{
				return code; 
			}
		}

		string Display
		{
			get { return display; }
		}

		/// <summary>Optional message assotiated with this error.</summary>
		public string Message
		{
			get { return message; }
		}
	}
}
