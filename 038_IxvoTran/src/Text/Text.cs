using System;
using System.Collections;
using System.Text.RegularExpressions;
using System.Drawing;

using IxvoTran.Drawing;

namespace IxvoTran.Text
{
	/// <summary>
	/// Abstract representation of a unit of text.
	/// </summary>
	/// <remarks>
	/// Text objects are used internally to represent labels and captions.
	/// </remarks>
	public abstract class Text
	{
		/// <summary>
		/// Creates a new Text instance.
		/// </summary>
		protected Text()
		{
			text = "";
			words = new ArrayList(256);
			readOnlyWords = new WordList(words);
			height = 0;
		}

		/// <summary>
		/// Processes the text. 
		/// </summary>
		/// <remarks>
		/// ProcessText is called during a call to <see cref="Setup">Setup</see>, after the <b>Words</b> collection is
		/// initializated and ready for updating.
		/// </remarks>
		protected abstract void ProcessText();

		/// <summary>
		/// Updates the measures of the text.
		/// </summary>
		/// <param name="text">The new text to handle.</param>
		/// <param name="graphics">The graphics object used.</param>
		/// <param name="font">The font used.</param>
		public void Setup(string text, IGraphics graphics, Font font)
		{
			this.text = text;
			// Words are cleared first so that ProcessText starts from an empty list.
			words.Clear();

			ProcessText();
										   

			// The read-only view is a copy, so it must be rebuilt after ProcessText has filled the
			// words.
			readOnlyWords = new WordList(words);

			// The lock serializes use of the static StringFormat shared by all Word instances
			// across threads.
#if MAUI
			lock (typeof(IGraphics))
#else
			lock (typeof(Graphics))
#endif
			{
				foreach(Word w in words)
					w.UpdateMeasures(graphics, font);
#if MAUI
				height = (float)graphics.GetFontHeight(font);
#else
				height = graphics.GetFontHeight(font);
#endif
			}
		}

		/// <summary>
		/// Normalizes the whitespace in a string containing HTML text.
		/// </summary>
		/// <param name="text">The text to nomalize.</param>
		/// <returns>The same text with its whitespace normalized.</returns>
		public static string NormalizeHtml(string text)
		{		
			text = Regex.Replace(text, @"\r\n?|\n", "\n");
			text = Regex.Replace(text, @"[^\S\n]+", " ");
			text = Regex.Replace(text, @"\n+", "\r");
						
			return text;
		}
		
		/// <summary>
		/// Splits a string into a collection of substrings.
		/// </summary>
		/// <param name="fragment">The string to split.</param>
		/// <returns>An array with the split substrings.</returns>
		public static string[] Split(string fragment)
		{
			ArrayList s = new ArrayList();
				
			// Empty input gives an empty array, so Split never produces an empty segment.
			if (fragment.Length == 0)
				return (string[])s.ToArray(System.Type.GetType("System.String"));

			// Segments are runs of non-whitespace, runs of spaces and tabs, "\r\n" pairs, and a
			// lone "\r" or "\n". Example: "a  b\r\nc" gives "a", "  ", "b", "\r\n", "c".
			int start = 0;
			char c;
			// The first character seeds the current segment whatever its kind; the loop starts at
			// index 1.
			string currSegment = fragment[start].ToString();
			while(++start < fragment.Length)
			{
				c = fragment[start];
				if (c == '\n')
				{
					if (currSegment.Length > 0) 
					{
						if (currSegment[0] != '\r')
						{
							s.Add(currSegment);
							s.Add(c.ToString());
						}
						else
						{
							// "\r" followed by "\n" is kept as a single line-break segment.
							currSegment += c;
							s.Add(currSegment);
						}
					}
					else s.Add(c.ToString());
			
					currSegment = "";
				}
				else if (c == '\r')
				{
					if (currSegment.Length > 0)
						s.Add(currSegment);

					// A "\r" always starts a new segment so that a following "\n" can join it.
					currSegment = c.ToString();
				}
				else if (c == ' ' || c == '\t')
				{
					if (currSegment.Length > 0) 
					{
						if (currSegment[0] == ' ' || currSegment[0] == '\t')
							currSegment += c;
						else 
						{
							s.Add(currSegment);
							currSegment = c.ToString();
						}
					}
					else currSegment += c;
				}
				else
				{
					if (currSegment.Length > 0)
						if (currSegment[0] == ' ' || currSegment[0] == '\t' || 
							currSegment[0] == '\r' || currSegment[0] == '\n')
						{
							s.Add(currSegment);
							currSegment = "";
						}

					currSegment += c;
				}

			}
			
			if (currSegment.Length > 0)
				s.Add(currSegment);

			return (string[])s.ToArray(System.Type.GetType("System.String"));
		}

		/// <summary>
		/// Gets the collection of Word-s in the Text.
		/// </summary>
		/// <value>A <see cref="WordList">WordList</see> object.</value>
		public WordList Words
		{
			get { return readOnlyWords; }
		}

		/// <summary>
		/// Gets the raw text stored in the text object.
		/// </summary>
		/// <value>The raw string that was previously set.</value>
		public string RawText
		{
			get { return text; }
		}


		/// <summary>
		/// Obtains the plain text of the Text object.
		/// </summary>
		/// <value>A string without any markup.</value>
		public virtual string PlainText
		{
			get { return text; }
		}

		/// <summary>
		/// Gets access to the Words collection. To be used in derived classes.
		/// </summary>
		/// <value>An ArrayList with the Words of the text</value>
		protected ArrayList InnerWords
		{
			get { return words; }
		}

		/// <summary>
		/// Gets the height of the Text object.
		/// </summary>
		/// <value>The height of the text.</value>
		public float Height
		{
			get	{ return height; }
		}
		
		private string text = "";		// The current text
		private ArrayList words;		// Collection of text elements
		private WordList readOnlyWords;	// Read only view of the words
		private float height;			// The height of the text
	}
}
