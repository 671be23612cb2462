using System;
using System.Linq;
using System.Globalization;

namespace IxvoTran.Spreadsheet
{
	/// <summary>
	/// Represents a currency code - equivalent to a LCID
	/// </summary>
	public sealed class CurrencyCodeInfo
	{
		/// <summary>
		/// Initializes a new instance of CurrencyCodeInfo.
		/// </summary>
		/// <param name="code">The ISO currency code.</param>
		/// <remarks>Same as using CurrencyCodeInfo(127, [code], [code])</remarks>
		public CurrencyCodeInfo(string code)
			: this(127, code, code)
		{
		}

		/// <summary>
		/// Initializes a new instance of CurrencyCodeInfo.
		/// </summary>
		/// <param name="lcid">The LCID (aka. Windows locale code - 127 for invariant culture).</param>
		/// <param name="code">The ISO currency code.</param>
		/// <param name="symbol">The currency symbol.</param>
		public CurrencyCodeInfo(int lcid, string code, string symbol)
		{
			// Only code and symbol are checked. Any lcid value is accepted.
			if (code == null || symbol == null)
			{
				throw new ArgumentNullException();
			}

			Code = code;
			Symbol = symbol;
			LCID = lcid;
		}

		/// <summary>
		/// Gets the ISO code for the currency
		/// </summary>
		/// <value>The code.</value>
		public string Code
		{
			get { return code; }
			private set { code = value; }
		}
		string code = null!;

		/// <summary>
		/// Gets the symbol associated with the code
		/// </summary>
		public string Symbol
		{
			get { return symbol; }
			private set { symbol = value; }
		}
		string symbol = null!;

		/// <summary>
		/// Gets the LCID associated with this code.
		/// </summary>
		public int LCID
		{
			get;
			private set;
		}

		/// <summary>
		/// Gets the fullname of the currency
		/// </summary>
		internal string Name
		{
			get { return name; }
			set { name = value; }
		}
		string name = null!;

		/// <summary>
		/// Gets the LCID as a hexadecimal string.
		/// </summary>
		internal string xLCID
		{
			// Uppercase hexadecimal without a prefix. For example, 1033 gives 409.
			get { return LCID.ToString("X"); }
		}

		/// <summary>
		/// Returns a string representation of the code info in its short form, e.g.: USD
		/// </summary>
		public string ShortForm
		{
			get { return string.Format("{0}", Code); }
		}

		/// <summary>
		/// Returns a string representation of the code info in its short form, e.g.: $-409
		/// </summary>
		public string LongForm
		{
			// For example, symbol $ with LCID 1033 gives $-409.
			get { return string.Format("{0}-{1}", Symbol, xLCID).ToString(CultureInfo.InvariantCulture); }
		}

		/// <summary>
		/// Determines whether the specified <see cref="object" />, is equal to this instance.
		/// </summary>
		/// <param name="obj">The <see cref="object" /> to compare with this instance.</param>
		/// <returns>
		/// 	<c>true</c> if the specified <see cref="object" /> is equal to this instance; otherwise, <c>false</c>.
		/// </returns>
		/// <remarks>
		/// True if Code, Symbol and LCID are the same.
		/// </remarks>
		public override bool Equals(object? obj)
		{
			var item = obj as CurrencyCodeInfo;
			if (item == null)
			{
				return false;
			}

			// string.Equals(string) compares ordinally. Name is not part of equality, so entries
			// that differ only in Name are duplicates for Distinct.
			if (Code.Equals(item.Code) && Symbol.Equals(item.Symbol) && LCID == item.LCID)
			{
				return true;
			}

			return false;
		}

		public override int GetHashCode()
		{
			// Combines the same three fields that Equals compares, so equal entries hash alike.
			return Code.GetHashCode() ^ Symbol.GetHashCode() ^ LCID.GetHashCode();
		}

		/// <summary>
		/// Returns a string representation of the code info in its prefered well formatted form.
		/// </summary>
		public override string ToString()
		{
			// An LCID 127 entry whose symbol equals its code prints as the bare code.
			if (LCID == 127 && Symbol == Code)
				return Code;
			else
			{
				string languageName = "";
				try
				{
					// GetCultureInfo throws for an LCID it cannot resolve. The fallback scans all
					// cultures, and if none matches, the language part stays empty, giving "Code /
					// Symbol - ".
					languageName = CultureInfo.GetCultureInfo(LCID).DisplayName;
				}
				catch
				{
					var info = CultureInfo.GetCultures(CultureTypes.AllCultures).Where(this.MatchesLCID).FirstOrDefault()!;
					if (info != null)
					{
						languageName = info.DisplayName;
					}
				}

				return string.Format("{0} / {1} - {2}", Code, Symbol, languageName);
			}
		}

		bool MatchesLCID(CultureInfo info)
		{
			return info.LCID == this.LCID;
		}
	}
}
