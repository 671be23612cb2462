/*
 * Renders UPC-A, UPC-E, EAN-13 and EAN-8 barcodes as bars and digit text on a BarcodeCanvas. The
 * constructor validates the digit string and appends a computed check digit when it is one digit
 * short. Each format is drawn by moving an x position from left to right through guard patterns
 * and per-digit module patterns: a space only advances x, and a bar draws a rectangle and then
 * advances x. Measure runs the same walk with the measuring flag set, so nothing is drawn and the
 * final x becomes DesiredWidth. The sized Draw overload calls Measure first, then rescales the
 * module width and bar height from those results.
 */
using System;
using System.Linq;

namespace IxvoTran.Barcodes
{
	/// <summary>
	/// Represents a 1D barcode.
	/// </summary>
	public class Barcode1D : Barcode
	{
		/// <summary>
		/// The digit string to render, including the check digit once the constructor has appended
		/// it.
		/// </summary>
		private string content;

		private BarcodeFormat format;
		
		private double currentBarWidth;

		private double currentBarHeight;

		/// <summary>
		/// While true, drawSingleBar and drawDigit only advance positions, and each format's draw
		/// method stores its final x in measuredWidth.
		/// </summary>
		private bool measuring;

		private double measuredWidth;

		/// <summary>
		/// Module widths for the digits 0 to 9, read by renderLeft as space, bar, space, bar. Each
		/// row sums to 7, so every digit takes 7 module widths whichever renderer draws it.
		/// </summary>
		private int[] zero =	{3, 2, 1, 1};

		private int[] one =		{2, 2, 2, 1};

		private int[] two =		{2, 1, 2, 2};

		private int[] three =	{1, 4, 1, 1};

		private int[] four =	{1, 1, 3, 2};

		private int[] five =	{1, 2, 3, 1};

		private int[] six =		{1, 1, 1, 4};

		private int[] seven =	{1, 3, 1, 2};

		private int[] eight =	{1, 2, 1, 3};

		private int[] nine =	{3, 1, 1, 2};

		/// <summary>
		/// Indexed by digit value in constructor order, so digits[3] is the three row.
		/// </summary>
		private int[][] digits;

		/// <summary>
		/// Left all false, so an EAN-13 whose first digit is 0 draws every left-half digit through
		/// renderLeft.
		/// </summary>
		private bool[] first = new bool[6];

		private bool[] second = { false, false, true, false, true, true };

		private bool[] third = { false, false, true, true, false, true};

		private bool[] fourth = { false, false, true, true, true, false};

		private bool[] fifth = { false, true, false, false, true, true};

		private bool[] sixth = { false, true, true, false, false, true};

		private bool[] seventh = { false, true, true, true, false, false};

		private bool[] eighth = { false, true, false, true, false, true};

		private bool[] ninth = { false, true, false, true, true, false};

		private bool[] tenth = { false, true, true, false, true, false};

		/// <summary>
		/// Rows of six flags, one flag per left-half digit in drawUpcE; a true flag sends that
		/// digit to renderVariableLeft.
		/// </summary>
		private bool[] eleventh = { true, true, true, false, false, false};

		private bool[] twelfth = { true, true, false, true, false, false };

		private bool[] thirteenth = { true, true, false, false, true, false };

		private bool[] fourteenth = { true, true, false, false, false, true };

		private bool[] fifteenth = { true, false, true, true, false, false };

		private bool[] sixteenth = { true, false, false, true, true, false };

		private bool[] seventeenth = { true, false, false, false, true, true };

		private bool[] eighteenth = { true, false, true, false, true, false };

		private bool[] ninteenth = { true, false, true, false, false, true };

		private bool[] twentieth = { true, false, false, true, false, true };

		/// <summary>
		/// Indexed by the leading digit in drawEAN13; entry i holds the flags for the six left-half
		/// digits.
		/// </summary>
		private bool[][] leftEncodings;
		/// <summary>
		/// Indexed by the check digit in drawUpcE when the leading digit is 0. Any other leading
		/// digit uses rightEncodingsInverted, which the constructor builds by flipping every flag.
		/// </summary>
		private bool[][] rightEncodings;
		private bool[][] rightEncodingsInverted;

		/// <summary>
		/// Module width and digit bar height in millimetres, converted to pixels by Draw.
		/// </summary>
		private double barWidth = 0.33; 
		private double normalHeight = 25.9; 
		private double totalHeight = 27.55;

		/// <summary>
		/// Quiet zone width in modules.
		/// </summary>
		private int quiteMargin = 9;

		/// <summary>
		/// leftMarginX is a pixel offset added to every drawn x. topMarginY is the guard bar
		/// height, five modules taller than digit bars.
		/// </summary>
		private double leftMarginX;
		private double topMarginY;

		/// <summary>
		/// Initializes a new instance of the <see cref="Barcode1D" /> class with the specified text and barcode format.
		/// </summary>
		/// <param name="content">The text to encode in the barcode.</param>
		/// <param name="format">Format, in which the barcode should appear.</param>
		public Barcode1D(string content, BarcodeFormat format)
		{
			this.format = format;
			this.content = content;

			// Each format accepts count digits, which get a check digit appended, or count+1
			// digits, which are kept as given without checking the last one. For example, UPC-A
			// "03600029145" becomes "036000291452".
			if (format == BarcodeFormat.UPCA)
			{
				checkContent(content, 11);
				if (content.Length == 11)
					this.content += checksum(content);
			}

			if (format == BarcodeFormat.UPCE)
			{
				// The UPC-E check digit is computed on the 11-digit expansion. "0425261" expands
				// to "04210000526", whose check digit is 4, so the content becomes "04252614".
				checkContent(content, 7);
				if (content.Length == 7)
					this.content += checksum(convertUpcAToE(content));
			}

			if (format == BarcodeFormat.EAN13)
			{
				checkContent(content, 12);
				if (content.Length == 12)
					this.content += checksumEAN13(content);
			}

			if (format == BarcodeFormat.EAN8)
			{
				checkContent(content, 7);
				if (content.Length == 7)
					this.content += checksumEAN8(content);
			}

			double scaleFactor = 1;
			barWidth *= scaleFactor; normalHeight *= scaleFactor; totalHeight *= scaleFactor;

			// The tables are built here because C# field initializers cannot read other instance
			// fields.
			digits = new int[][] {zero, one, two, three, four, five, six, seven, eight, nine};
			leftEncodings = new bool[][]{first, second, third, fourth, fifth, sixth, seventh, eighth, ninth, tenth};
			rightEncodings = new bool[][] { eleventh, twelfth, thirteenth, fourteenth, fifteenth, sixteenth, seventeenth, eighteenth, ninteenth, twentieth };
			rightEncodingsInverted = new bool[rightEncodings.Length][];
			for (int i = 0; i < rightEncodings.Length; i++)
				rightEncodingsInverted[i] = inverse(rightEncodings[i]);
		}

        /// <summary>
        /// Returns a new array with every flag negated and leaves the input unchanged.
        /// </summary>
        private bool[] inverse(bool[] val)
        {
            bool[] inv = new bool[val.Length];
            for (int i = 0; i < val.Length; i++)
                inv[i] = !val[i];
            return inv;
        }
        
		/// <summary>
		/// Draws the barcode on the specified canvas.
		/// </summary>
		/// <param name="canvas">Represents the barcode drawing surface.</param>
		public override void Draw(BarcodeCanvas canvas)
		{
			// Resets to the unscaled layout: no horizontal offset, and module and bar sizes taken
			// from the millimetre fields.
			leftMarginX = 0;
			currentBarWidth = canvas.MillimeterToPixelSize(barWidth);
			currentBarHeight = canvas.MillimeterToPixelSize(normalHeight);
			// Guard bars run five modules longer than digit bars, which leaves room below the
			// digit bars for the digit text placed by drawDigit.
			topMarginY = 5 * currentBarWidth + currentBarHeight;

			drawSpecifics(canvas);
		}

		/// <summary>
		/// Draws the barcode on the specified canvas.
		/// </summary>
		/// <param name="canvas">Represents the barcode drawing surface.</param>
		/// <param name="width">The width of the barcode, in millimeters.</param>
		/// <param name="height">The height of the barcode, in millimeters.</param>
		public override void Draw(BarcodeCanvas canvas, double width, double height)
		{
            // Measure must run first. It resets currentBarWidth to the unscaled module width and
            // sets DesiredWidth, and the scaling below relies on both.
            Measure(canvas);

			// apply linear scale factor to account
			// for precise size
			double mm2pu = canvas.MillimeterToPixelSize(1); // 1 mm in pixel units
			double w = DesiredWidth / mm2pu; // desired width in mm
			double scale = width / w;
			// UPC-A is 113 modules, or 37.29 mm at 0.33 mm per module. A 50 mm request gives a
			// scale of about 1.34. A 20 mm request is clamped to 0.8, giving adjW 29.83 mm and a
			// negative leftMarginX, so the bars spill past both edges equally.
			scale = Math.Max(scale, 0.8);
			scale = Math.Min(scale, 2.0);
			double adjW = w * scale;
			currentBarWidth *= scale;

			// center horizontally
			leftMarginX = mm2pu * (width - adjW) / 2;

			// This inverts the DesiredHeight formula in Measure, so applying that formula to these
			// values gives exactly the requested height in pixels.
			topMarginY = mm2pu * height - HeightMeasurePadding + 2 * currentBarWidth;
			currentBarHeight = topMarginY - 5 * currentBarWidth;

			// Below 5 pixels of digit bar height nothing is drawn, though the layout fields keep
			// their scaled values.
			if (currentBarHeight < 5)
				return;

			drawSpecifics(canvas);
		}

		/// <summary>
		/// For any other format nothing is drawn, and measuredWidth keeps its previous value.
		/// </summary>
		private void drawSpecifics(BarcodeCanvas canvas)
		{
			if (format == BarcodeFormat.UPCA)
				drawUpcA(content, canvas);
			if (format == BarcodeFormat.EAN13)
				drawEAN13(content, canvas);
			if (format == BarcodeFormat.UPCE)
				drawUpcE(content, canvas);
			if (format == BarcodeFormat.EAN8)
				drawEAN8(content, canvas);
		}

		/// <summary>
		/// Measures the barcode size.
		/// </summary>
		/// <param name="canvas">Represents the barcode drawing surface.</param>
		public override void Measure(BarcodeCanvas canvas)
		{
			// Draw(canvas) resets the offset and sizes, so measurement always uses the unscaled
			// layout, even after a sized draw.
			measuring = true;
			Draw(canvas);
			measuring = false;

			DesiredWidth = measuredWidth;
			DesiredHeight = topMarginY + HeightMeasurePadding - 2 * currentBarWidth;
		}

		/// <summary>
		/// Text for all twelve digits is placed at fixed module offsets, because the bar renderers
		/// below are called with drawDigit false; the first and last digit texts fall inside the
		/// quiet zones. The total width is 9+3+42+5+42+3+9 = 113 modules.
		/// </summary>
		private void drawUpcA(string codeLatin, BarcodeCanvas canvas)
		{
			double leftMargin = canvas.MillimeterToPixelPos(0);
			double upMargin = canvas.MillimeterToPixelPos(0);
			
			drawDigit(canvas, leftMargin + 1 * currentBarWidth, upMargin, codeLatin[0]);
			drawDigit(canvas, leftMargin + 13 * currentBarWidth, upMargin, codeLatin[1]);
			drawDigit(canvas, leftMargin + 21 * currentBarWidth, upMargin, codeLatin[2]);
			drawDigit(canvas, leftMargin + 29 * currentBarWidth, upMargin, codeLatin[3]);
			drawDigit(canvas, leftMargin + 37 * currentBarWidth, upMargin, codeLatin[4]);
			drawDigit(canvas, leftMargin + 45 * currentBarWidth, upMargin, codeLatin[5]);
			drawDigit(canvas, leftMargin + 60 * currentBarWidth, upMargin, codeLatin[6]);
			drawDigit(canvas, leftMargin + 68 * currentBarWidth, upMargin, codeLatin[7]);
			drawDigit(canvas, leftMargin + 76 * currentBarWidth, upMargin, codeLatin[8]);
			drawDigit(canvas, leftMargin + 84 * currentBarWidth, upMargin, codeLatin[9]);
			drawDigit(canvas, leftMargin + 92 * currentBarWidth, upMargin, codeLatin[10]);
			drawDigit(canvas, leftMargin + 105 * currentBarWidth, upMargin, codeLatin[11]);

			skipQuietZone(canvas, ref leftMargin);
			renderStart(canvas, ref leftMargin, upMargin);

			for (int i = 0; i < 6; i++)
				renderLeft(canvas, ref leftMargin, upMargin, codeLatin[i], false);

			renderMiddle(canvas, ref leftMargin, upMargin);

			for (int i = 6; i < 12; i++)
				renderRight(canvas, ref leftMargin, upMargin, codeLatin[i], false);

			renderEnd(canvas, ref leftMargin, upMargin);
			skipQuietZone(canvas, ref leftMargin);

			if (measuring)
				measuredWidth = leftMargin;
		}

		/// <summary>
		/// The first digit is printed left of the start guard and is not drawn as bars. It selects
		/// the flags for the next six digits: for 4, the row {false,true,false,false,true,true}
		/// reverses the second, fifth and sixth left-half digits. Width is 113 modules.
		/// </summary>
		private void drawEAN13(string codeLatin, BarcodeCanvas canvas)
		{
			double leftMargin = canvas.MillimeterToPixelPos(0);
			double upMargin = canvas.MillimeterToPixelPos(0);

			drawDigit(canvas, leftMargin + currentBarWidth * 2, upMargin, codeLatin[0]);

			skipQuietZone(canvas, ref leftMargin);
			renderStart(canvas, ref leftMargin, upMargin);

			int leftEnc = codeLatin[0] - '0';
			bool[] mask = leftEncodings[leftEnc];
			for (int i = 1; i < 7; i++)
			{
				if (mask[i - 1])
					renderVariableLeft(canvas, ref leftMargin, upMargin, codeLatin[i]);
				else
					renderLeft(canvas, ref leftMargin, upMargin, codeLatin[i]);
			}

			renderMiddle(canvas, ref leftMargin, upMargin);

			for (int i = 7; i < 13; i++)
				renderRight(canvas, ref leftMargin, upMargin, codeLatin[i]);

			renderEnd(canvas, ref leftMargin, upMargin);
			skipQuietZone(canvas, ref leftMargin);

			if (measuring)
				measuredWidth = leftMargin;
		}

		/// <summary>
		/// Four digits on each side and no separate leading digit, giving 85 modules.
		/// </summary>
		private void drawEAN8(string codeLatin, BarcodeCanvas canvas)
		{
			double leftMargin = canvas.MillimeterToPixelPos(0);
			double upMargin = canvas.MillimeterToPixelPos(0);

			skipQuietZone(canvas, ref leftMargin);
			renderStart(canvas, ref leftMargin, upMargin);

			for (int i = 0; i < 4; i++)
				renderLeft(canvas, ref leftMargin, upMargin, codeLatin[i]);

			renderMiddle(canvas, ref leftMargin, upMargin);

			for (int i = 4; i < 8; i++)
				renderRight(canvas, ref leftMargin, upMargin, codeLatin[i]);

			renderEnd(canvas, ref leftMargin, upMargin);
			skipQuietZone(canvas, ref leftMargin);

			if (measuring)
				measuredWidth = leftMargin;
		}

		/// <summary>
		/// Six bar digits come from positions 1 to 6, with no middle guard. A six-module closing
		/// guard follows, then the check digit is printed in a seven-module space with no trailing
		/// quiet zone, giving 67 modules.
		/// </summary>
		private void drawUpcE(string codeLatin, BarcodeCanvas canvas)
		{
			double leftMargin = canvas.MillimeterToPixelPos(0);
			double upMargin = canvas.MillimeterToPixelPos(0);

			drawDigit(canvas, leftMargin + currentBarWidth * 2, upMargin, codeLatin[0]);

			skipQuietZone(canvas, ref leftMargin);
			renderStart(canvas, ref leftMargin, upMargin);

			int defMask = codeLatin[0] - '0';
			int lastDigit = codeLatin[7] - '0';
			// For "04252614", check digit 4 selects {true,false,true,true,false,false}, so the
			// digits 4, 5 and 2 at positions 1, 3 and 4 use renderVariableLeft.
			bool[][] encs = defMask == 0 ? rightEncodings : rightEncodingsInverted;
			bool[] mask = encs[lastDigit];

			for (int i = 1; i < 7; i++)
			{
				if (mask[i - 1])
					renderVariableLeft(canvas, ref leftMargin, upMargin, codeLatin[i]);
				else
					renderLeft(canvas, ref leftMargin, upMargin, codeLatin[i]);
			}

			renderEnding(canvas, ref leftMargin, upMargin);

			drawDigit(canvas, leftMargin, upMargin, codeLatin[7]);
			skipOneDigit(canvas, ref leftMargin);

			if (measuring)
				measuredWidth = leftMargin;
		}
		
		/// <summary>
		/// Weights the digits at indices 0, 2, …, 10 by 3 and at 1, 3, …, 9 by 1. It then returns
		/// the amount that raises the sum to a multiple of 10, reading exactly eleven characters.
		/// For "03600029145": 3×14 + 16 = 58, giving "2".
		/// </summary>
		private string checksum(string str)
		{
			int sum = 0;

			for (int i = 0; i < 11; i += 2)
				sum = sum + str[i] - '0';
			sum *= 3;

			for (int i = 1; i < 11; i += 2)
				sum = sum + str[i] - '0';

			sum %= 10;
			if (sum != 0)
				sum = 10 - sum;

			return sum.ToString();
		}

		/// <summary>
		/// The weights are swapped here, with odd indices weighted by 3. For "400638133393": 3×23 +
		/// 20 = 89, giving "1".
		/// </summary>
		private string checksumEAN13(string str)
		{
			int sum = 0;

			for (int i = 1; i < 12; i += 2)
				sum = sum + str[i] - '0';
			sum *= 3;
			
			for (int i = 0; i < 12; i += 2)
				sum = sum + str[i] - '0';

			sum %= 10;
			if (sum != 0)
				sum = 10 - sum;

			return sum.ToString();
		}

        /// <summary>
        /// Indices 0, 2, 4 and 6 are weighted by 3. For "7351353": 3×18 + 9 = 63, giving "7".
        /// </summary>
        private string checksumEAN8(string str)
        {
            int sum = 0;

            for (int i = 0; i < 7; i += 2)
                sum = sum + str[i] - '0';
            sum *= 3;

            for (int i = 1; i < 7; i += 2)
                sum = sum + str[i] - '0';

            sum %= 10;
            if (sum != 0)
                sum = 10 - sum;

            return sum.ToString();
        }

		/// <summary>
		/// Builds eleven digits from seven, and the last digit chooses where five zeros go. The
		/// default branch is not reached from the constructor, because checkContent allows only
		/// digits.
		/// </summary>
		private string convertUpcAToE(string str)
		{			
			switch (str[6])
			{
				case '0':
					return str[0] + str.Substring(1, 2) + "00000" + str.Substring(3, 3); 

				case '1':
					return str[0] + str.Substring(1, 2) + "10000" + str.Substring(3, 3); 

				case '2':
					return str[0] + str.Substring(1, 2) + "20000" + str.Substring(3, 3); 
 
				case '3':
					return str[0] + str.Substring(1, 3) + "00000" + str.Substring(4, 2); 
 
				case '4':
					return str[0] + str.Substring(1, 4) + "00000" + str.Substring(5, 1); 

				case '5':
					return str[0] + str.Substring(1, 5) + "00005"; 

				case '6':
					return str[0] + str.Substring(1, 5) + "00006"; 

				case '7':
					return str[0] + str.Substring(1, 5) + "00007"; 

				case '8':
					return str[0] + str.Substring(1, 5) + "00008"; 

				case '9':
					return str[0] + str.Substring(1, 5) + "00009"; 

				default:
					return "";
			}
		}

		/// <summary>
		/// Bar, space, bar, one module each, at guard height. renderEnd reuses it.
		/// </summary>
		private void renderStart(BarcodeCanvas canvas, ref double x, double y)
		{
			renderFrontBrush(canvas, ref x, y, 1, topMarginY);
			renderBackBrush(canvas, ref x, y, 1, topMarginY);
			renderFrontBrush(canvas, ref x, y, 1, topMarginY);
		}

		private void renderLeft(BarcodeCanvas canvas, ref double x, double y, char c)
		{
			renderLeft(canvas, ref x, y, c, true);
		}

		/// <summary>
		/// Pattern starts with a space. When drawDigit is false, the caller places the text itself.
		/// </summary>
		private void renderLeft(BarcodeCanvas canvas, ref double x, double y, char c, bool drawDigit)
		{
			if (drawDigit)
				this.drawDigit(canvas, x, y, c);

			int idx = c - '0';
			int[] code = digits[idx];
			renderBackBrush(canvas, ref x, y, code[0], currentBarHeight);
			renderFrontBrush(canvas, ref x, y, code[1], currentBarHeight);
			renderBackBrush(canvas, ref x, y, code[2], currentBarHeight);
			renderFrontBrush(canvas, ref x, y, code[3], currentBarHeight);
		}

		private void renderVariableLeft(BarcodeCanvas canvas, ref double x, double y, char c)
		{
			renderVariableLeft(canvas, ref x, y, c, true);
		}

		/// <summary>
		/// Reads the widths in reverse order, still starting with a space, which mirrors the
		/// pattern renderRight draws for the same digit.
		/// </summary>
		private void renderVariableLeft(BarcodeCanvas canvas, ref double x, double y, char c, bool drawDigit)
		{
			if (drawDigit)
				this.drawDigit(canvas, x, y, c);

			int idx = c - '0';
			int[] code = digits[idx];
			renderBackBrush(canvas, ref x, y, code[3], currentBarHeight);
			renderFrontBrush(canvas, ref x, y, code[2], currentBarHeight);
			renderBackBrush(canvas, ref x, y, code[1], currentBarHeight);
			renderFrontBrush(canvas, ref x, y, code[0], currentBarHeight);
		}

		/// <summary>
		/// Five one-module elements at guard height, starting and ending with a space.
		/// </summary>
		private void renderMiddle(BarcodeCanvas canvas, ref double x, double y)
		{
			renderBackBrush(canvas, ref x, y, 1, topMarginY);
			renderFrontBrush(canvas, ref x, y, 1, topMarginY);
			renderBackBrush(canvas, ref x, y, 1, topMarginY);
			renderFrontBrush(canvas, ref x, y, 1, topMarginY);
			renderBackBrush(canvas, ref x, y, 1, topMarginY);
		}

		private void renderRight(BarcodeCanvas canvas, ref double x, double y, char c)
		{
			renderRight(canvas, ref x, y, c, true);
		}

		/// <summary>
		/// Starts with a bar, so the same widths get the opposite colouring from renderLeft.
		/// </summary>
		private void renderRight(BarcodeCanvas canvas, ref double x, double y, char c, bool drawDigit)
		{
			if (drawDigit)
				this.drawDigit(canvas, x, y, c);

			int idx = c - '0';
			int[] code = digits[idx];
			renderFrontBrush(canvas, ref x, y, code[0], currentBarHeight);
			renderBackBrush(canvas, ref x, y, code[1], currentBarHeight);
			renderFrontBrush(canvas, ref x, y, code[2], currentBarHeight);
			renderBackBrush(canvas, ref x, y, code[3], currentBarHeight);
		}

		private void renderEnd(BarcodeCanvas canvas, ref double x, double y)
		{
			renderStart(canvas, ref x, y);
		}

		/// <summary>
		/// Six modules: the middle guard followed by one closing bar.
		/// </summary>
		private void renderEnding(BarcodeCanvas canvas, ref double x, double y)
		{
			renderMiddle(canvas, ref x, y);
			renderFrontBrush(canvas, ref x, y, 1, topMarginY);
		}

		private void renderFrontBrush(BarcodeCanvas canvas, ref double x, double y, double width, double barHeigth)
		{
			drawSingleBar(canvas, ref x, y, width, barHeigth);
		}

		/// <summary>
		/// A space only advances x by its width in modules.
		/// </summary>
		private void renderBackBrush(BarcodeCanvas canvas, ref double x, double y, double width, double barHeigth)
		{
			x += width * currentBarWidth;
		}

		private void drawDigit(BarcodeCanvas canvas, double x, double y, char c)
		{
			if (measuring)
				return;

			// Centres the text in the seven-module digit cell, one module below the digit bars.
			// Adding leftMarginX makes the text follow the horizontal centring.
			double digitX = x + 7 * currentBarWidth / 2;
			double digitY = y + currentBarHeight + currentBarWidth;
			canvas.DrawChar(leftMarginX + digitX, digitY, c);
		}

		/// <summary>
		/// x advances even while measuring, so measured widths match drawn widths.
		/// </summary>
		private void drawSingleBar(BarcodeCanvas canvas, ref double x, double y, double width, double height)
		{
			double barPixelWidth = width * currentBarWidth;
			if (!measuring)
				canvas.DrawRect(leftMarginX + x, y, barPixelWidth, height);
			x += barPixelWidth;
		}

		private void skipOneDigit(BarcodeCanvas canvas, ref double x)
		{
			x += currentBarWidth * 7;
		}

		private void skipQuietZone(BarcodeCanvas canvas, ref double x)
		{
			x += currentBarWidth * quiteMargin;
		}
		
		/// <summary>
		/// Accepts only count or count+1 characters, all '0' to '9'; otherwise it throws
		/// ArgumentException with a message formatted with both counts. Null content throws
		/// NullReferenceException at Length.
		/// </summary>
		private void checkContent(string content, int count)
		{
			string message = string.Format(SR.getString("InvalidBarcode1DContent"), count, count + 1);

			if (content.Length != count && content.Length != count + 1)
				throw new ArgumentException(message);

			for (int i = 0; i < content.Length; ++i)
				if (content[i] < '0' || content[i] > '9')
					throw new ArgumentException(message);
		}
	}
}
