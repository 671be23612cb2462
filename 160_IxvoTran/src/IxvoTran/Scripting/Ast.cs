/*
 * Turns an expression script into tokens and defines the small node and value types around them.
 * The script is plain text with bracketed expressions inside it. The Lexer constructor walks the
 * input once, trying its recognizers in a fixed order; the first one that matches appends a Token
 * and moves the shared cursor forward, and if none matches it throws. Three mode flags, shared by
 * the recognizers, decide which of them may match: '[' enters expression mode, '@' enters format
 * mode, ':' in format mode enters culture mode, and ']' clears all three. ParseTreeNode pairs a
 * token with child nodes, and MemberInfo reads and writes a named property by reflection, either
 * on a plain object or on the current value of another MemberInfo, so lookups can be chained.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Reflection;

namespace IxvoTran.Scripting
{
	/// <summary>
	/// Represents an unqualified identifier in the expression script.
	/// </summary>
	class Identifier
	{
		#region Constructor
		/// <summary>
		/// Initializes a new instance of the Identifier class.
		/// </summary>
        /// <param name="name">The name of this identifier.</param>
		public Identifier(string name)
		{
			this.name = name;
		}
		#endregion


		#region Properties
		/// <summary>
		/// Gets the name of this identifier.
		/// </summary>
		public string Name
		{
			get { return name; }
		}
		#endregion


		#region Fields
		private string name;
		#endregion
	}

	/// <summary>
	/// Represents a color in the expression script.
	/// </summary>
	class Color
	{
		#region Constructor
		/// <summary>
		/// Initializes a new instance of the Color class.
		/// </summary>
        /// <param name="representation">The color representation as ARGB string.</param>
		public Color(string representation)
		{
			// The string is stored as given; it is not parsed or checked here.
			this.representation = representation;
		}
		#endregion


		#region Properties
		/// <summary>
		/// Gets the color representation as ARGB string.
		/// </summary>
		public string Representation
		{
			get { return representation; }
		}
		#endregion


		#region Fields
		private string representation;
		#endregion
	}

	/// <summary>
	/// The token may be null, and the children list starts empty and is never null, so callers can
	/// add to it directly.
	/// </summary>
	class ParseTreeNode
	{
		private Token token;
		private List<ParseTreeNode> children;

		public ParseTreeNode()
			:this(null)
		{
		}

		public ParseTreeNode(Token token)
		{
			this.token = token;
			this.children = new List<ParseTreeNode>();
		}

		public List<ParseTreeNode> Children
		{
			get { return children; }
		}

		public Token Token
		{
			get { return token; }
		}
	}

	/// <summary>
	/// The property lookup covers public and non-public, instance and static properties; if no
	/// property has that name, the cached property is null.
	/// </summary>
	class MemberInfo
	{
		private object o;

		private PropertyInfo property;
		private bool isMemberInfo;
		private string propertyName;

		/// <summary>
		/// o must not be null because GetType is called on it right away.
		/// </summary>
		public MemberInfo(object o, string propertyName)
		{
			this.o = o;
			this.property = o.GetType().GetProperty(
				propertyName,
				BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic);
			this.propertyName = propertyName;
		}

		/// <summary>
		/// When chained, the property lookup in the base constructor runs against the MemberInfo
		/// itself, so its result is discarded. The real lookup is deferred until the inner value is
		/// known.
		/// </summary>
		public MemberInfo(MemberInfo info, string propertyName)
			: this((object)info, propertyName)
		{
			// Marks o as another MemberInfo whose Value must be read again on every get or set, so
			// a chain always starts from the inner value's current state.
			this.isMemberInfo = true;
			this.property = null;
		}

		public object Value
		{
			get
			{
				object p = o;
				if (this.isMemberInfo)
				{
					p = (o as MemberInfo).Value;

					// The cache is keyed on runtime type: if the inner value is a Foo on one call
					// and a Bar on the next, ReflectedType no longer matches and the property is
					// looked up again on Bar.
					if (this.property == null || this.property.ReflectedType != p.GetType())
					{
						// Resolved from the inner value's runtime type and cached until that type
						// changes.
						this.property = p.GetType().GetProperty(
							this.propertyName,
							BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic);
					}
				}

				// A null index array means a non-indexed property; for a static property the
				// target p is ignored.
				object v = property.GetValue(p, null);
				return v;
			}
			set
			{
				object p = o;
				if (this.isMemberInfo)
				{
					p = (o as MemberInfo).Value;

					// Uses the same type-keyed cache as the getter, so getting and setting on a
					// chain resolve the same way.
					if (this.property == null || this.property.ReflectedType != p.GetType())
					{
						this.property = p.GetType().GetProperty(
							this.propertyName,
							BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic);
					}
				}

				// Unlike the getter, the setter reports a missing property as a
				// MissingMemberException that names the runtime type and the property.
				if (property == null)
					throw new MissingMemberException(p.GetType().FullName, propertyName);

				// Direct assignment is tried first; any exception, such as one raised for a value
				// of the wrong type, is swallowed and the converter path below is tried.
				try
				{
					property.SetValue(p, value, null);
					return;
				}
				catch
				{
				}

				// Looks for a TypeConverterAttribute on the property's declared type, inherited
				// ones included, and builds only the first converter found, from its type name.
				TypeConverter tc = null;
				object[] atts = property.PropertyType.GetCustomAttributes(
					typeof(TypeConverterAttribute), true);
				if (atts != null)
				{
					if (atts.Length > 0)
					{
						TypeConverterAttribute tca = atts[0] as TypeConverterAttribute;
						Type tcType = Type.GetType(tca.ConverterTypeName);
						tc = Activator.CreateInstance(tcType) as TypeConverter;
					}
				}

				// If there is no converter, the value is null, or the converter can't convert from
				// the value's type, the assignment is silently dropped and the property keeps its
				// old value.
				if (tc != null)
				{
					if (value != null)
					{
						if (tc.CanConvertFrom(value.GetType()))
						{
							property.SetValue(p, tc.ConvertFrom(value), null);
						}
					}
				}
			}
		}
	}

    /// <summary>
    /// Used to break expression script into tokens.
    /// </summary>
	class Lexer
	{
        #region Constructor

		/// <summary>
		/// Compiles the regexes once for all Lexer instances.
		/// </summary>
		static Lexer()
		{
			var options = System.Text.RegularExpressions.RegexOptions.None;
			identifierRegex = new System.Text.RegularExpressions.Regex("[a-zA-Z_][a-z_A-Z0-9]*", options);
			// Matches everything up to the next '['; it can match zero characters, which Match
			// then rejects.
			textRegex = new System.Text.RegularExpressions.Regex("[^\\[]*", options);
			intNumberRegex = new System.Text.RegularExpressions.Regex("[0-9]+", options);
			// Digits are required on both sides of the dot, so "1.5" is one FloatNumber, while
			// "1." lexes as IntNumber then OpDot.
			floatNumberRegex = new System.Text.RegularExpressions.Regex("[0-9]+\\.[0-9]+", options);
			// Allows zero characters after '#', so a lone '#' is still a Color token.
			colorRegex = new System.Text.RegularExpressions.Regex("#[a-zA-Z0-9]*", options);
			wsRegex = new System.Text.RegularExpressions.Regex("[\\s]*", options);
		}

        /// <summary>
        /// Initializes a new instance of the Lexer class.
        /// </summary>
        /// <param name="input">Contains the input expression script.</param>
		public Lexer(string input)
		{
			current = 0;
			this.input = input;
			inExp = false;
			inFormat = false;
            inCulture = false;

			tokens = new List<Token>();

			// Every recognizer that succeeds moves current forward by at least one character, so
			// the loop ends; an empty input gives an empty token list.
			while (current < input.Length)
			{
                // Order matters: Text comes first, so outside brackets everything up to '[' is
                // literal; two-character operators are tried before their one-character prefixes;
                // Null comes before Identifier and FloatNumber before IntNumber; Discard and
                // Format come before OpNot can take '!' in format mode.
                if (!Text() && !Ws() && !Osb() && !Csb() && !Ob() && !Cb() &&
					!Null() && !Identifier() && !FloatNumber() && !IntNumber() &&
					!Color() && !String() && !OpAdd() && !OpSubtract() &&
					!OpMultiply() && !OpDivide() && !OpMod() && !OpLessOrEqual() &&
					!OpGreaterOrEqual() && !OpNotEqual() && !OpLess() && !OpGreater() &&
					!OpEqual() && !OpNot() &&
					!OpConditionalAnd() && !OpAnd() && !OpConditionalOr() && !OpOr() && !OpXor() &&
					!OpDot() && !OpAssign() && !Comma() &&
					!OpFormat() && !Discard() && !Format() &&
                    !OpCulture() && !Culture() &&
					!OpExpressionSeparator())
				{
					// The message includes the character, its index and the whole input.
					throw new Exception(string.Format("Failed to recognize character '{0}' at position {1} within the input string '{2}'.",
						input[current], current, input));
				}
			}
		}
        #endregion

        #region Match methods

        private bool Match(char c)
		{
			// Safe to index because the constructor loop only calls recognizers while current <
			// input.Length.
			return input[current] == c;
		}

		private bool Match(string s)
		{
			return input.Substring(current).StartsWith(s);
		}

		/// <summary>
		/// Regex.Match searches from current onward, so a match found later in the input is
		/// rejected by the index check, and so is an empty match. For example, textRegex at "[a"
		/// matches zero characters and returns false.
		/// </summary>
		private bool Match(System.Text.RegularExpressions.Regex regex, out int length)
		{
			length = 0;
			var match = regex.Match(input, current);
			if (match == null)
				return false;

			if (match.Length == 0)
				return false;

			if (match.Index != current)
				return false;

			length = match.Length;
			return true;
		}
        #endregion

        #region Recognizer methods

        /// <summary>
        /// Skips exactly one whitespace character per call and emits no token; a run of spaces
        /// takes one loop pass per character. Outside expressions Text has already taken any
        /// whitespace.
        /// </summary>
        private bool Ws()
		{
			int length = 0;
			if (Match(Lexer.wsRegex, out length))
			{
				current += 1;
				return true;
			}
			return false;
		}

		private bool Ob()
		{
			if (Match('('))
			{
				tokens.Add(new Token(input.Substring(current, 1), TokenType.Ob));
				current += 1;
				return true;
			}
			
			return false;
		}

		private bool Cb()
		{
			if (Match(')'))
			{
				tokens.Add(new Token(input.Substring(current, 1), TokenType.Cb));
				current += 1;
				return true;
			}
				
			return false;
		}

		/// <summary>
		/// Only opens an expression from text mode, so a second '[' inside an expression matches no
		/// recognizer and the constructor throws.
		/// </summary>
		private bool Osb()
		{
			if (!inExp)
			{
				if (Match('['))
				{
					tokens.Add(new Token(input.Substring(current, 1), TokenType.Osb));
					current += 1;
					inExp = true;
					return true;
				}
			}
				
			return false;
		}

		/// <summary>
		/// Closing the expression also ends format and culture mode, so those modes never carry
		/// over into the next bracket.
		/// </summary>
		private bool Csb()
		{
			if (inExp)
			{
				if (Match(']'))
				{
					tokens.Add(new Token(input.Substring(current, 1), TokenType.Csb));
					current += 1;
					inExp = false;
					inFormat = false;
                    inCulture = false;
					return true;
				}
			}
				
			return false;
		}

		private bool OpAdd()
		{
			if (Match('+'))
			{
				tokens.Add(new Token(input.Substring(current, 1), TokenType.OpAdd));
				current += 1;
				return true;
			}

			return false;
		}

		private bool OpSubtract()
		{
			if (Match('-'))
			{
				tokens.Add(new Token(input.Substring(current, 1), TokenType.OpSubtract));
				current += 1;
				return true;
			}

			return false;
		}

		private bool OpMultiply()
		{
			if (Match('*'))
			{
				tokens.Add(new Token(input.Substring(current, 1), TokenType.OpMultiply));
				current += 1;
				return true;
			}

			return false;
		}

		private bool OpDivide()
		{
			if (Match('/'))
			{
				tokens.Add(new Token(input.Substring(current, 1), TokenType.OpDivide));
				current += 1;
				return true;
			}

			return false;
		}

		private bool OpMod()
		{
			if (Match('%'))
			{
				tokens.Add(new Token(input.Substring(current, 1), TokenType.OpMod));
				current += 1;
				return true;
			}

			return false;
		}

		private bool OpLess()
		{
			if (Match('<'))
			{
				tokens.Add(new Token(input.Substring(current, 1), TokenType.OpLess));
				current += 1;
				return true;
			}

			return false;
		}

		private bool OpGreater()
		{
			if (Match('>'))
			{
				tokens.Add(new Token(input.Substring(current, 1), TokenType.OpGreater));
				current += 1;
				return true;
			}

			return false;
		}

		private bool OpAssign()
		{
			if (Match('='))
			{
				tokens.Add(new Token(input.Substring(current, 1), TokenType.OpAssign));
				current += 1;
				return true;
			}

			return false;
		}

		private bool OpEqual()
		{
			if (Match("=="))
			{
				tokens.Add(new Token(input.Substring(current, 2), TokenType.OpEqual));
				current += 2;
				return true;
			}

			return false;
		}

		private bool OpNotEqual()
		{
			if (Match("!="))
			{
				tokens.Add(new Token(input.Substring(current, 2), TokenType.OpNotEqual));
				current += 2;
				return true;
			}

			return false;
		}

		private bool OpLessOrEqual()
		{
			if (Match("<="))
			{
				tokens.Add(new Token(input.Substring(current, 2), TokenType.OpLessOrEqual));
				current += 2;
				return true;
			}

			return false;
		}

		private bool OpGreaterOrEqual()
		{
			if (Match(">="))
			{
				tokens.Add(new Token(input.Substring(current, 2), TokenType.OpGreaterOrEqual));
				current += 2;
				return true;
			}

			return false;
		}

		/// <summary>
		/// Inside a format, '!' is left for Discard instead.
		/// </summary>
		private bool OpNot()
		{
			if (inFormat)
				return false;

			if (Match('!'))
			{
				tokens.Add(new Token(input.Substring(current, 1), TokenType.OpNot));
				current += 1;
				return true;
			}

			return false;
		}

		private bool OpAnd()
		{
			if (Match('&'))
			{
				tokens.Add(new Token(input.Substring(current, 1), TokenType.OpAnd));
				current += 1;
				return true;
			}

			return false;
		}

		private bool OpOr()
		{
			if (Match('|'))
			{
				tokens.Add(new Token(input.Substring(current, 1), TokenType.OpOr));
				current += 1;
				return true;
			}

			return false;
		}

		private bool OpXor()
		{
			if (Match('^'))
			{
				tokens.Add(new Token(input.Substring(current, 1), TokenType.OpXor));
				current += 1;
				return true;
			}

			return false;
		}

		private bool OpConditionalAnd()
		{
			if (Match("&&"))
			{
				tokens.Add(new Token(input.Substring(current, 2), TokenType.OpConditionalAnd));
				current += 2;
				return true;
			}

			return false;
		}

		private bool OpConditionalOr()
		{
			if (Match("||"))
			{
				tokens.Add(new Token(input.Substring(current, 2), TokenType.OpConditionalOr));
				current += 2;
				return true;
			}

			return false;
		}

		private bool OpDot()
		{
			if (Match('.'))
			{
				tokens.Add(new Token(input.Substring(current, 1), TokenType.OpDot));
				current += 1;
				return true;
			}

			return false;
		}

		/// <summary>
		/// Has no mode guard; once '@' is seen, format mode lasts until the closing ']'.
		/// </summary>
		private bool OpFormat()
		{
			if (Match('@'))
			{
				tokens.Add(new Token(input.Substring(current, 1), TokenType.OpFormat));
				current += 1;
				inFormat = true;
				return true;
			}

			return false;
		}

		/// <summary>
		/// ':' becomes an operator only after '@', and it turns quoted text that follows into
		/// Culture tokens.
		/// </summary>
		private bool OpCulture()
		{
			if (inFormat)
			{
				if (Match(':'))
				{
					tokens.Add(new Token(input.Substring(current, 1), TokenType.OpCulture));
					current += 1;
					inCulture = true;
					return true;
				}
			}

			return false;
		}

		private bool OpExpressionSeparator()
		{
			if (Match(';') || Match(","))
			{
				tokens.Add(new Token(input.Substring(current, 1), TokenType.OpExpressionSeparator));
				current += 1;
				return true;
			}

			return false;
		}

		private bool Comma()
		{
			if (Match(','))
			{
				tokens.Add(new Token(input.Substring(current, 1), TokenType.Comma));
				current += 1;
				return true;
			}

			return false;
		}

		/// <summary>
		/// Example: "Hi [x]" gives Text "Hi ", Osb, Identifier "x", Csb, because the text regex
		/// stops just before '['.
		/// </summary>
		private bool Text()
		{
			if (inExp)
				return false;

			int length = 0;
			if (Match(Lexer.textRegex, out length))
			{
				tokens.Add(new Token(input.Substring(current, length), TokenType.Text));
				current += length;
				return true;
			}

			return false;
		}

		/// <summary>
		/// Runs after Null, so a bare "null" never becomes an Identifier.
		/// </summary>
		private bool Identifier()
		{
			int length = 0;
			if (Match(Lexer.identifierRegex, out length))
			{
				tokens.Add(new Token(input.Substring(current, length), TokenType.Identifier));
				current += length;
				return true;
			}
			
			return false;
		}

		private bool IntNumber()
		{
			int length = 0;
			if (Match(Lexer.intNumberRegex, out length))
			{
				tokens.Add(new Token(input.Substring(current, length), TokenType.IntNumber));
				current += length;
				return true;
			}

			return false;
		}

		private bool Null()
		{
			// The length of the "null" literal.
			int length = 4;
			if (input.Substring(current).StartsWith("null"))
			{
				// "null" counts as the literal only when the input ends there or the next
				// character is not a letter, digit or underscore. "nullable" therefore falls through to Identifier.
				if (input.Length == current + length || (!Char.IsLetterOrDigit(input[current + length]) && input[current + length] != '_'))
				{
					tokens.Add(new Token(input.Substring(current, length), TokenType.Null));
					current += length;
					return true;
				}
			}

			return false;
		}

		/// <summary>
		/// Reads a double-quoted string in plain expression mode only; there are no escapes, so the
		/// next '"' always ends it, and an unclosed quote makes every recognizer fail.
		/// </summary>
		private bool String()
		{
			if (!inExp)
				return false;
            if (inFormat || inCulture)
                return false;

			// A '"' as the last character can't open a string.
			if (current == input.Length - 1)
				return false;
				
			if (input[current] != '"')
				return false;
			
			var scan = current + 1;		
			while (true)
			{
				if (scan == input.Length)
					return false;
				
				if (input[scan] == '"')
				{
					// The token excludes both quotes: with current=5 and scan=8 it takes
					// Substring(6, 2), and current moves to 9.
					tokens.Add(new Token(input.Substring(current + 1, scan - 1 - current), TokenType.String));
					current = scan + 1;
					return true;
				}
				scan += 1;
			}
		}

		private bool FloatNumber()
		{
			int length = 0;
			if (Match(Lexer.floatNumberRegex, out length))
			{
				tokens.Add(new Token(input.Substring(current, length), TokenType.FloatNumber));
				current += length;
				return true;
			}

			return false;
		}

		private bool Color()
		{
			int length = 0;
			if (Match(Lexer.colorRegex, out length))
			{
				tokens.Add(new Token(input.Substring(current, length), TokenType.Color));
				current += length;
				return true;
			}

			return false;
		}

		/// <summary>
		/// Scans the same way as String but only in format mode before any ':', and the token keeps
		/// both quotes: current=5, scan=8 gives Substring(5, 4).
		/// </summary>
		private bool Format()
		{
			if (!inFormat)
				return false;

            if (inCulture)
                return false;

			if (current == input.Length - 1)
				return false;

			if (input[current] != '"')
				return false;

			var scan = current + 1;
			while (true)
			{
				if (scan == input.Length)
					return false;

				if (input[scan] == '"')
				{
					tokens.Add(new Token(input.Substring(current, scan + 1 - current), TokenType.Format));
					current = scan + 1;
					return true;
				}
				scan += 1;
			}
		}

		/// <summary>
		/// In format mode before culture mode, '!' is a Discard token rather than OpNot; in culture
		/// mode neither recognizer accepts it.
		/// </summary>
		private bool Discard()
		{
			if (!inFormat)
				return false;

			if (inCulture)
				return false;

			if (Match('!'))
			{
				tokens.Add(new Token(input.Substring(current, 1), TokenType.Discard));
				current += 1;
				return true;
			}
		
			return false;
		}

		/// <summary>
		/// Only after ':' in a format; like Format, the token keeps its quotes.
		/// </summary>
		private bool Culture()
		{
			if (!inCulture)
				return false;

			if (current == input.Length - 1)
				return false;

			if (input[current] != '"')
				return false;

			var scan = current + 1;
			while (true)
			{
				if (scan == input.Length)
					return false;

				if (input[scan] == '"')
				{
					tokens.Add(new Token(input.Substring(current, scan + 1 - current), TokenType.Culture));
					current = scan + 1;
					return true;
				}
				scan += 1;
			}
		}
        #endregion

        #region Properties
        /// <summary>
        /// Gets the result of tokenization.
        /// </summary>
        public List<Token> Tokens
		{
			get { return this.tokens; }
		}
        #endregion
        #region Fields

        private static System.Text.RegularExpressions.Regex identifierRegex;
        private static System.Text.RegularExpressions.Regex textRegex;
        private static System.Text.RegularExpressions.Regex intNumberRegex;
        private static System.Text.RegularExpressions.Regex floatNumberRegex;
        private static System.Text.RegularExpressions.Regex colorRegex;
        private static System.Text.RegularExpressions.Regex wsRegex;

        /// <summary>
        /// Filled entirely by the constructor and returned by Tokens as this same list.
        /// </summary>
        private List<Token> tokens;
		/// <summary>
		/// The cursor into input, shared by every recognizer and moved only after a match.
		/// </summary>
		private int current;

		private string input;

		/// <summary>
		/// Set by '[' and cleared by ']'; Text is skipped and String is allowed only while it is
		/// set.
		/// </summary>
		private bool inExp;
		/// <summary>
		/// Set by '@'; it changes how '!', ':' and quoted text are read.
		/// </summary>
		private bool inFormat;
        /// <summary>
        /// Set by ':' in format mode; it stops String, Format and Discard so that quoted text
        /// becomes a Culture token.
        /// </summary>
        private bool inCulture;
        #endregion
    }
}
