using System.Collections.Generic;
using System.Drawing;
using System.ComponentModel;

namespace IxvoTran.Reporting
{
	/// <summary>
	/// Holds some contextual information that is used by the library in the drawing process.
	/// </summary>
	public class DrawContext
	{
		/// <summary>
		/// Initializes a new instance the <see cref="DrawContext"/> class.
		/// </summary>
		public DrawContext(Report report)
		{
			this.Report = report;
			fontNames = new Stack<string>();
			fontSizes = new Stack<float>();
            fontStyles = new Stack<FontStyle>();
			// The report's font is the bottom entry, so FontName, FontSize and FontStyle always
			// have a value while pushes and pops stay balanced.
			PushFontState(report.FontName, report.FontSize, report.FontStyle);
			DesignMode = false;
			DrawAdornments = false;
			DrawChildren = true;
			// A scale of 1 means no extra scaling.
			Scale = 1;
		}

		private void PushFontState(string fontName, float fontSize, FontStyle fontStyle)
		{
			fontNames.Push(fontName);
			fontSizes.Push(fontSize);
			fontStyles.Push(fontStyle);
		}

		/// <summary>
		/// All three stacks are popped together so they stay the same depth. Popping the report's
		/// base entry would make the font getters throw.
		/// </summary>
		internal void PopFontState()
		{
			fontNames.Pop();
			fontSizes.Pop();
			fontStyles.Pop();
		}

		/// <summary>
		/// Gets a <see cref="Report"/> instance.
		/// </summary>
		public Report Report
		{
			get { return report; }
			private set { report = value; }
		}

		/// <summary>
		/// Gets the name of the current font.
		/// </summary>
		public string FontName
		{
			get { return fontNames.Peek(); }
		}

		/// <summary>
		/// Gets the size of the current font.
		/// </summary>
		public float FontSize
		{
			get { return fontSizes.Peek(); }
		}

		/// <summary>
		/// Gets the style of the current font.
		/// </summary>
		public FontStyle FontStyle
		{
            get { return fontStyles.Peek(); }
		}

        /// <summary>
        /// Gets a value indicating whether to draw report items according to design view.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool DesignMode
        {
            get { return designMode; }
            set { designMode = value; }
        }

		/// <summary>
		/// Gets or sets a value indicating whether to draw design time adornments.
		/// </summary>
		internal bool DrawAdornments
		{
			get { return drawAdornments; }
			set { drawAdornments = value; }
		}

		/// <summary>
		/// Gets a value indicating whether to draw children report items.
		/// </summary>
		internal bool DrawChildren
		{
			get { return drawChildren; }
			set { drawChildren = value; }
		}

		/// <summary>
		/// Gets or set a value used to apply additional scaling to the resulting drawing. Used by the report viewer.
		/// </summary>
		public float Scale
		{
			get { return scale; }
			set { scale = value; }
		}

		private Report report;
        private bool designMode;
        private bool drawAdornments;
        private bool drawChildren;
        private float scale;
        private Stack<string> fontNames;
        private Stack<float> fontSizes;
        private Stack<FontStyle> fontStyles;
	}
}
