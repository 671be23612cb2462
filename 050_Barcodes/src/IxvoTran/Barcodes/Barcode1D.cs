/*
 * Draws one-dimensional barcodes (UPC-A, UPC-E, EAN-13, EAN-8 and Code 128) onto a BarcodeCanvas
 * as rectangles with digit or text labels. The constructor validates numeric content and appends a
 * computed check digit when the caller left it off. Measure runs the same drawing routines with
 * actuallyNotDraw set, so they only advance a running x position; that end position becomes
 * DesiredWidth. The sized Draw measures first, scales the module width, centres the symbol and
 * then runs the real pass. The routines share the scaled* fields and the barcodeLeft field offset,
 * so Draw(canvas) or Measure must set them before any DrawBarcode method runs.
 */
using System;
using System.IO;
using System.Reflection;

namespace IxvoTran.Barcodes
{
    /// <summary>
    /// Represents a serial linear barcode, in terms of which all its features are expressed.
    /// </summary>
    public class Barcode1D : Barcode
    {
        /// <summary>
        /// Holds the digits as passed to the constructor, with a computed check digit appended for
        /// the numeric formats when it was missing; Code 128 text is kept unchanged.
        /// </summary>
        string content;
        BarcodeFormat barcodeFormat;

        /// <summary>
        /// Holds the element widths of each digit, indexed by digit value, and is filled in the
        /// constructor from c0..c9.
        /// </summary>
        int[][] sets;
        /// <summary>
        /// Holds the left-half parity rows for EAN-13, indexed by the first digit; true selects
        /// DrawUpperEan8CharReverse and false selects DrawLowerEan8Char.
        /// </summary>
        bool[][] parity;
        /// <summary>
        /// Holds the UPC-E parity rows indexed by the check digit, used as they stand when the
        /// first digit is 0; each row has one entry for each of the six encoded digits.
        /// </summary>
        bool[][] cParity = 
        { 
          new bool[] {true, true, true, false, false, false}, new bool[] {true, true, false, true, false, false}, 
          new bool[] {true, true, false, false, true, false}, new bool[] {true, true, false, false, false, true}, 
          new bool[] {true, false, true, true, false, false}, new bool[] {true, false, false, true, true, false}, 
          new bool[] {true, false, false, false, true, true}, new bool[] {true, false, true, false, true, false}, 
          new bool[] {true, false, true, false, false, true}, new bool[] {true, false, false, true, false, true}
        };

        /// <summary>
        /// Holds the negated cParity rows, used for UPC-E when the first digit is not 0.
        /// </summary>
        bool[][] inverseCParity;

        /// <summary>
        /// Returns a new jagged array of the same shape with every entry negated; the input array
        /// is left as it is.
        /// </summary>
        bool[][] Invert(bool[][] pTable)
        {
            bool[][] inverseParity = new bool[pTable.Length][];
            for (int i = 0; i < pTable.Length; i++)
            {
                bool[] inverseTable = new bool[pTable[i].Length];
                for (int j = 0; j < pTable[i].Length; j++)
                {
                    inverseTable[j] = !pTable[i][j];
                }
                inverseParity[i] = inverseTable;
            }

            return inverseParity;
        }

        /// <summary>
        /// Initializes a new instance of the Barcode1D class with the specified content and format.
        /// </summary>
        /// <param name="content">The content of the barcode.</param>
        /// <param name="format">The format of the barcode.</param>
        public Barcode1D(string content, BarcodeFormat format)
        {
            barcodeFormat = format;
            this.content = content;  
            // Each numeric format accepts the data length or one more. With the shorter length the
            // check digit is computed and appended; with the longer one the last digit is kept as
            // given and not recomputed. Null content throws inside CheckContent when it reads
            // Length.
            if (format == BarcodeFormat.UPCA)
            {
                CheckContent(content, 11);
                if (content.Length == 11)
                    this.content += CountUPCAChecksum(content);
            }
            // The 7-digit string is expanded to its 11-digit UPC-A form so the UPC-A checksum
            // applies. For example, "0123450" expands to "01200000345", whose check digit is 5, so
            // content becomes "01234505".
            if (format == BarcodeFormat.UPCE)
            {
                CheckContent(content, 7);
                if (content.Length == 7)
                    this.content += CountUPCAChecksum(ConvertUPCEToUPCA(content));
            }
            if (format == BarcodeFormat.EAN13)
            {
                CheckContent(content, 12);
                if (content.Length == 12)
                    this.content += CountEAN13Checksum(content);
            }
            if (format == BarcodeFormat.EAN8)
            {
                CheckContent(content, 7);
                if (content.Length == 7)
                    this.content += CountEAN8Checksum(content);
            }

            // Multiplying by 1 leaves the millimetre defaults as they are.
            int scale = 1;
            narrowBarWidth *= scale;
            barsSpaceDistance *= scale;
            barHeight *= scale;

            // Field initializers run before the constructor body, so c0..c9 and the parity rows
            // are already populated here even though they are declared below.
            sets = new int[][]
              { 
                c0, c1, c2, c3, c4, c5, c6, c7, c8, c9 
              };
            parity = new bool[][] 
            { 
              c0Parity, c1Parity, c2Parity, c3Parity, c4Parity, 
              c5Parity, c6Parity, c7Parity, c8Parity, c9Parity 
            };

            inverseCParity = Invert(cParity);
        }

        /// <summary>
        /// Each array gives a digit's four element widths in modules, and every one sums to 7 (for
        /// example 3+2+1+1). The Draw*Ean8Char methods decide whether the first entry is drawn as a
        /// bar or a space.
        /// </summary>
        int[] c0 = {3, 2, 1, 1};
        int[] c1 = {2, 2, 2, 1};
        int[] c2 = {2, 1, 2, 2};
        int[] c3 = {1, 4, 1, 1};
        int[] c4 = {1, 1, 3, 2};
        int[] c5 = {1, 2, 3, 1};
        int[] c6 = {1, 1, 1, 4};
        int[] c7 = {1, 3, 1, 2};
        int[] c8 = {1, 2, 1, 3};
        int[] c9 = {3, 1, 1, 2};

        /// <summary>
        /// All entries are false, so for first digit 0 every left-half EAN-13 digit goes through
        /// DrawLowerEan8Char.
        /// </summary>
        bool[] c0Parity = new bool[6];
        bool[] c1Parity = {false, false, true, false, true, true};
        bool[] c2Parity = {false, false, true, true, false, true};
        bool[] c3Parity = {false, false, true, true, true, false};
        bool[] c4Parity = {false, true, false, false, true, true};
        bool[] c5Parity = {false, true, true, false, false, true};
        bool[] c6Parity = {false, true, true, true, false, false};
        bool[] c7Parity = {false, true, false, true, false, true};
        bool[] c8Parity = {false, true, false, true, true, false};
        bool[] c9Parity = {false, true, true, false, true, false};

        /// <summary>
        /// This field is the horizontal offset in canvas units added to every drawn x. It is 0
        /// after Draw(canvas) and the centring margin after the sized Draw; the DrawBarcode methods
        /// shadow it with a local running position.
        /// </summary>
        double barcodeLeft;
        /// <summary>
        /// Set to true only inside Measure. While it is set, the drawing helpers skip canvas calls
        /// and only advance positions, and each DrawBarcode method stores its end position in
        /// actualWidth.
        /// </summary>
        bool actuallyNotDraw;
        double actualWidth;

        /// <summary>
        /// narrowBarWidth is the module width and barsSpaceDistance the data-bar height, both in
        /// millimetres.
        /// </summary>
        double narrowBarWidth = 0.33;
        double barsSpaceDistance = 25.9;
        double barHeight = 27.55;

        /// <summary>
        /// These hold the canvas-unit values: scaledBarsSpace is the height of the data bars and
        /// scaledBarHeight the height of the taller guard bars.
        /// </summary>
        double scaledBarWidth;
        double scaledBarsSpace;
        double scaledBarHeight;

        /// <summary>
        /// Number of blank modules added on each side for the EAN/UPC formats; Code 128 uses 10
        /// instead.
        /// </summary>
        int quietZoneModules = 9;

        const int DefaultArtifactQuitZone = 10; // In modules

        /// <inheritdoc />
        public override void Draw(BarcodeCanvas canvas)
        {
            // Supply defaults
            barcodeLeft = 0;

            scaledBarWidth = canvas.MillimeterToUnitSize(narrowBarWidth);
            scaledBarsSpace = canvas.MillimeterToUnitSize(barsSpaceDistance);
            
            // Guard bars reach five modules below the data bars. With 0.33 mm modules and 25.9 mm
            // data bars they are 25.9 + 1.65 = 27.55 mm tall, converted to canvas units.
            scaledBarHeight = scaledBarWidth * 5 + scaledBarsSpace;
            
            DoDraw(canvas); 
        }

        /// <inheritdoc />
        public override void Draw(BarcodeCanvas canvas, double width, double height)
        {
            // Measure resets scaledBarWidth to the unscaled module width and sets DesiredWidth, so
            // it must run before the ratio is applied. The width and height arguments are taken in
            // millimetres.
            Measure(canvas);
            double mmInUnits = canvas.MillimeterToUnitSize(1);
            double desiredLength = DesiredWidth / mmInUnits;

            // The scale factor is clamped to 0.8..2.0. A 30 mm symbol asked to fill 45 mm gets
            // 1.5; asked to fill 100 mm it gets 2.0, which makes it 60 mm wide with a 20 mm margin
            // on each side.
            double ratio = width / desiredLength;
            ratio = Math.Max(ratio, 0.8);
            ratio = Math.Min(ratio, 2.0);

            double widthForBarCode = desiredLength * ratio;

            scaledBarWidth *= ratio;

            barcodeLeft = mmInUnits * (width - widthForBarCode) / 2;

            // This inverts Measure's height formula so the whole symbol, text padding included,
            // fits the requested height. The data-bar height then follows by removing the
            // five-module guard extension.
            scaledBarHeight = mmInUnits * height - HeightMeasurePadding + 2 * scaledBarWidth;

            scaledBarsSpace = scaledBarHeight - 5 * scaledBarWidth;
            // When the data bars would be shorter than 5 canvas units, an EAN/UPC symbol is not
            // drawn at all; Code 128 is drawn regardless.
            if (scaledBarsSpace < 5 && barcodeFormat != BarcodeFormat.Code128)
                return;

            DoDraw(canvas);
        }

        /// <summary>
        /// Formats not listed here draw nothing and leave actualWidth untouched.
        /// </summary>
        void DoDraw(BarcodeCanvas canvas)
        {
            switch (barcodeFormat)
            {
                case BarcodeFormat.UPCA: 
                  DrawBarcodeUPCA(content, canvas);
                  break;
                case BarcodeFormat.EAN13: 
                  DrawBarcodeEAN13(content, canvas);
                  break;
                case BarcodeFormat.UPCE: 
                  DrawBarcodeUPCE(content, canvas);
                  break;
                case BarcodeFormat.EAN8: 
                  DrawBarcodeEAN8(content, canvas);
                  break;
                case BarcodeFormat.Code128:
                  DrawBarcodeC128(content, canvas);
                  break;
            }
        }

        /// <inheritdoc />
        public override void Measure(BarcodeCanvas canvas)
        {
            // Runs a full dry pass: Draw(canvas) resets the scale and offset, then the format's
            // routine only advances positions and records actualWidth. The flag must be cleared
            // afterwards, or later Draw calls would draw nothing.
            actuallyNotDraw = true;
            Draw(canvas);
            actuallyNotDraw = false;
            DesiredWidth = actualWidth;
            // The height covers the data bars, one module down to the text line, and the padding,
            // which comes to scaledBarsSpace + 3 modules + HeightMeasurePadding.
            DesiredHeight = scaledBarHeight + HeightMeasurePadding - 2 * scaledBarWidth;
        }

        /// <summary>
        /// Digit labels are drawn first at fixed module offsets. The bars are then laid out with
        /// drawChar false so no label is drawn twice. The first and last labels, at 1 and 105
        /// modules, fall in the quiet zones.
        /// </summary>
        void DrawBarcodeUPCA(string upcCode, BarcodeCanvas canvas)
        {
            double barcodeLeft = canvas.MillimeterToUnitPos(0);
            double barsTop = canvas.MillimeterToUnitPos(0);

            DrawUpperEan8Char(canvas, barcodeLeft + 1 * scaledBarWidth  , barsTop, upcCode[0]);

            DrawUpperEan8Char(canvas, barcodeLeft + 13 * scaledBarWidth, barsTop, upcCode[1]);
            DrawUpperEan8Char(canvas, barcodeLeft + 21 * scaledBarWidth, barsTop, upcCode[2]);
            DrawUpperEan8Char(canvas, barcodeLeft + 29 * scaledBarWidth, barsTop, upcCode[3]);
            DrawUpperEan8Char(canvas, barcodeLeft + 37 * scaledBarWidth, barsTop, upcCode[4]);
            DrawUpperEan8Char(canvas, barcodeLeft + 45 * scaledBarWidth, barsTop, upcCode[5]);

            DrawUpperEan8Char(canvas, barcodeLeft + 60 * scaledBarWidth, barsTop, upcCode[6]);
            DrawUpperEan8Char(canvas, barcodeLeft + 68 * scaledBarWidth, barsTop, upcCode[7]);
            DrawUpperEan8Char(canvas, barcodeLeft + 76 * scaledBarWidth, barsTop, upcCode[8]);
            DrawUpperEan8Char(canvas, barcodeLeft + 84 * scaledBarWidth, barsTop, upcCode[9]);
            DrawUpperEan8Char(canvas, barcodeLeft + 92 * scaledBarWidth, barsTop, upcCode[10]);
            DrawUpperEan8Char(canvas, barcodeLeft + 105 * scaledBarWidth, barsTop, upcCode[11]);

            // The layout in modules is 9 quiet, 3 guard, 6×7 left digits, 5 centre guard, 6×7
            // right digits, 3 guard and 9 quiet, so actualWidth ends at 113 modules.
            LeftGuardBar(canvas, ref barcodeLeft);
            Ean8Separator(canvas, ref barcodeLeft, barsTop);
            for (int i = 0; i < 6; i++)
                DrawLowerEan8Char(canvas, ref barcodeLeft, barsTop, upcCode[i], false);

            Ean8InnerGuardBar(canvas, ref barcodeLeft, barsTop);

            for (int i = 6; i < 12; i++)
                DrawUpperEan8Char(canvas, ref barcodeLeft, barsTop, upcCode[i], false);

            Ean8Separator(canvas, ref barcodeLeft, barsTop);
            LeftGuardBar(canvas, ref barcodeLeft);

            if (actuallyNotDraw)
                actualWidth = barcodeLeft;
        }

        /// <summary>
        /// Digits at even indices 0..10 are summed and tripled, digits at odd indices are added,
        /// and the result is the distance to the next multiple of ten. For "03600029145":
        /// (0+6+0+2+1+5)×3 = 42, plus 3+0+0+9+4 = 16, gives 58, so the check digit is 2. Only the
        /// first 11 characters are read.
        /// </summary>
        string CountUPCAChecksum(string upcCode)
        {
            int value = 0;
            for (int i = 0; i < 11; i += 2)
                value += (upcCode[i] - '0');
            value *= 3;
            for (int i = 1; i < 11; i += 2)
                value += (upcCode[i] - '0');

            value = value % 10;

            if (value != 0)
                value = 10 - value;

            return value.ToString();
        }

        /// <summary>
        /// Uses the same scheme with the tripled weight on odd indices 1..11. For "400638133393":
        /// (0+6+8+3+3+3)×3 = 69, plus 4+0+3+1+3+9 = 20, gives 89, so the check digit is 1.
        /// </summary>
        string CountEAN13Checksum(string ean13Code)
        {
            int value = 0;
            for (int i = 1; i < 12; i += 2)
                value += (ean13Code[i] - '0');
            value *= 3;
            for (int i = 0; i < 12; i += 2)
                value += (ean13Code[i] - '0');

            value = value % 10;

            if (value != 0)
                value = 10 - value;

            return value.ToString();
        }

        /// <summary>
        /// Uses weight 3 on indices 0, 2, 4 and 6 and weight 1 on indices 1, 3 and 5. For
        /// "9638507": (9+3+5+7)×3 = 72, plus 6+8+0 = 14, gives 86, so the check digit is 4.
        /// </summary>
        string CountEAN8Checksum(string ean8Code)
        {
            int value = 0;
            for (int i = 0; i < 7; i += 2)
                value += (ean8Code[i] - '0');
            value *= 3;
            for (int i = 1; i < 7; i += 2)
                value += (ean8Code[i] - '0');
 
            value = value % 10;

            if (value != 0)
                value = 10 - value;

            return value.ToString();
        }

        /// <summary>
        /// The digit at index 6 selects how the middle digits are spread, with a run of zeros, into
        /// an 11-digit string; for example, '3' turns "0123453" into "01230000045". The constructor
        /// calls CheckContent first, which guarantees a digit at index 6.
        /// </summary>
        string ConvertUPCEToUPCA(string upcE)
        {
            if (upcE[6] == '0')
                return upcE[0] + upcE.Substring(1, 2) + "00000" + upcE.Substring(3, 3);
            if (upcE[6] == '1')
                return upcE[0] + upcE.Substring(1, 2) + "10000" + upcE.Substring(3, 3);
            if (upcE[6] == '2')
                return upcE[0] + upcE.Substring(1, 2) + "20000" + upcE.Substring(3, 3);
            if (upcE[6] == '3')
                return upcE[0] + upcE.Substring(1, 3) + "00000" + upcE.Substring(4, 2);
            if (upcE[6] == '4')
                return upcE[0] + upcE.Substring(1, 4) + "00000" + upcE.Substring(5, 1);
            if (upcE[6] == '5')
                return upcE[0] + upcE.Substring(1, 5) + "00005";
            if (upcE[6] == '6')
                return upcE[0] + upcE.Substring(1, 5) + "00006";
            if (upcE[6] == '7')
                return upcE[0] + upcE.Substring(1, 5) + "00007";
            if (upcE[6] == '8')
                return upcE[0] + upcE.Substring(1, 5) + "00008";
            if (upcE[6] == '9')
                return upcE[0] + upcE.Substring(1, 5) + "00009";
            return "";
        }

        /// <summary>
        /// The layout is 9 quiet modules, 3 guard modules, 6 digits of 7 modules, a 6-module end
        /// guard and 7 blank modules, 67 in all. The first digit is labelled at 2 modules and the
        /// check digit after the end guard, but neither is encoded as bars.
        /// </summary>
        void DrawBarcodeUPCE(string upcCode, BarcodeCanvas canvas)
        {
            double barcodeLeft = canvas.MillimeterToUnitPos(0);
            double barsTop = canvas.MillimeterToUnitPos(0);
            DrawUpperEan8Char(canvas, barcodeLeft + 2 * scaledBarWidth, barsTop, upcCode[0]);
            LeftGuardBar(canvas, ref barcodeLeft);
            Ean8Separator(canvas, ref barcodeLeft, barsTop);

            // The parity row comes from the check digit at index 7. It is taken from cParity when
            // the first digit is 0 and from its inverse otherwise; true draws that digit reversed.
            int dataSet = upcCode[0] - '0';
            int checkDigitIndex = upcCode[7] - '0';
            bool[] par = (dataSet == 0 ? cParity : inverseCParity)[checkDigitIndex];

            for (int i = 1; i < 7; i++)
            {
                if (par[i - 1])
                    DrawUpperEan8CharReverse(canvas, ref barcodeLeft, barsTop, upcCode[i]);
                else
                    DrawLowerEan8Char(canvas, ref barcodeLeft, barsTop, upcCode[i]);
            }
            Ean8InnerGuardBarEnd(canvas, ref barcodeLeft, barsTop);
            DrawUpperEan8Char(canvas, barcodeLeft, barsTop, upcCode[7]);

            Ean8EndingGuardBar(canvas, ref barcodeLeft);

            if (actuallyNotDraw)
                actualWidth = barcodeLeft;
        }

        /// <summary>
        /// Uses the same 113-module frame as UPC-A. The first digit is not encoded as bars; it only
        /// picks the parity row for the six left digits and is labelled at 2 modules.
        /// </summary>
        void DrawBarcodeEAN13(string ean13Code, BarcodeCanvas canvas)
        {
            double barcodeLeft = canvas.MillimeterToUnitPos(0);
            double barsTop = canvas.MillimeterToUnitPos(0);
            DrawUpperEan8Char(canvas, barcodeLeft + 2 * scaledBarWidth, barsTop, ean13Code[0]);

            LeftGuardBar(canvas, ref barcodeLeft);
            Ean8Separator(canvas, ref barcodeLeft, barsTop);

            // For example, first digit 4 selects c4Parity, which draws the characters at indices
            // 2, 5 and 6 reversed and those at 1, 3 and 4 plain.
            int index = ean13Code[0] - '0';

            bool[] par = parity[index];

            for (int i = 1; i < 7; i++)
            {
                if (par[i - 1])
                    DrawUpperEan8CharReverse(canvas, ref barcodeLeft, barsTop, ean13Code[i]);
                else
                    DrawLowerEan8Char(canvas, ref barcodeLeft, barsTop, ean13Code[i]);
            }

            Ean8InnerGuardBar(canvas, ref barcodeLeft, barsTop);

            for (int i = 7; i < 13; i++)
                DrawUpperEan8Char(canvas, ref barcodeLeft, barsTop, ean13Code[i]);

            Ean8Separator(canvas, ref barcodeLeft, barsTop);
            LeftGuardBar(canvas, ref barcodeLeft);

            if (actuallyNotDraw)
                actualWidth = barcodeLeft;
        }

        /// <summary>
        /// The layout totals 85 modules: 9 quiet, 3 guard, 4×7, 5 centre guard, 4×7, 3 guard and 9
        /// quiet. Each digit draws its own label.
        /// </summary>
        void DrawBarcodeEAN8(string ean8Code, BarcodeCanvas canvas)
        {
            double barcodeLeft = canvas.MillimeterToUnitPos(0);
            double barsTop = canvas.MillimeterToUnitPos(0);

            LeftGuardBar(canvas, ref barcodeLeft);
            Ean8Separator(canvas, ref barcodeLeft, barsTop);

            for (int i = 0; i < 4; i++)
                DrawLowerEan8Char(canvas, ref barcodeLeft, barsTop, ean8Code[i]);

            Ean8InnerGuardBar(canvas, ref barcodeLeft, barsTop);

            for (int i = 4; i < 8; i++)
                DrawUpperEan8Char(canvas, ref barcodeLeft, barsTop, ean8Code[i]);

            Ean8Separator(canvas, ref barcodeLeft, barsTop);
            LeftGuardBar(canvas, ref barcodeLeft);

            if (actuallyNotDraw)
                actualWidth = barcodeLeft;
        }

        /// <summary>
        /// Each code point indexes a six-element row of the Code 128 table, whose even entries are
        /// bars and odd entries spaces. All bars are drawn at data-bar height between 10-module
        /// quiet zones, and code point 106 gets an extra two-module bar after its row.
        /// </summary>
        void DrawBarcodeC128(string barcode, BarcodeCanvas canvas)
        {
            double barcodeLeft = canvas.MillimeterToUnitPos(0);
            double barsTop = canvas.MillimeterToUnitPos(0);

            Code128 encoder = new Code128();
            int[] code128synchronized = encoder.GetCodePoints(barcode);

            LeftGuardBar(canvas, ref barcodeLeft);

            for (int symbolIndex = 0; symbolIndex < code128synchronized.Length; symbolIndex++)
            {
                int symbol = code128synchronized[symbolIndex];
                // The table is cached after the first load, so this call inside the loop is only a
                // lookup.
                int[,] c128Table = GetC128Table();
                for (int index = 0; index < 6; index++)
                {
                    int elementLength = c128Table[symbol, index];
                    if (index % 2 == 0)
                    {
                        Code128TranslateBar(canvas, ref barcodeLeft, barsTop, elementLength, scaledBarsSpace);
                    }
                    else
                    {
                        Code128RanslateSpace(canvas, ref barcodeLeft, barsTop, elementLength, scaledBarsSpace);
                    }
                }

                if (symbol == 106)
                {
                    Code128TranslateBar(canvas, ref barcodeLeft, barsTop, 2, scaledBarsSpace);
                }
            }

            LeftGuardBar(canvas, ref barcodeLeft);

            // A measuring pass only records the width. Otherwise the whole text is drawn, with
            // half the end position passed as x.
            if (actuallyNotDraw)
                actualWidth = barcodeLeft;
            else
                DrawCode128String(canvas, barcodeLeft / 2, barsTop, barcode);
        }

        /// <summary>
        /// Draws nothing despite its name: it only skips the quiet zone, 10 modules for Code 128
        /// and quietZoneModules for the other formats, and is used at both ends.
        /// </summary>
        void LeftGuardBar(BarcodeCanvas canvas, ref double barcodeLeft)
        {
            if (barcodeFormat == BarcodeFormat.Code128)
            {
                barcodeLeft += scaledBarWidth * 10;
                return;
            }
            barcodeLeft += scaledBarWidth * quietZoneModules;
        }

        /// <summary>
        /// Draws bar, space, bar, one module each, at the full guard height.
        /// </summary>
        void Ean8Separator(BarcodeCanvas canvas, ref double barcodeLeft, double barsTop)
        {
            Code128TranslateBar(canvas, ref barcodeLeft, barsTop, 1, scaledBarHeight);
            Code128RanslateSpace(canvas, ref barcodeLeft, barsTop, 1, scaledBarHeight);
            Code128TranslateBar(canvas, ref barcodeLeft, barsTop, 1, scaledBarHeight);
        }

        /// <summary>
        /// Draws elementLength modules at the given height and advances the position; every bar
        /// goes through here.
        /// </summary>
        void Code128TranslateBar(BarcodeCanvas canvas, ref double barcodeLeft, double barsTop, double elementLength, double scaledBarHeight)
        {
            DrawVertElement(canvas, ref barcodeLeft, barsTop, elementLength, scaledBarHeight);
        }

        /// <summary>
        /// Lays out space, bar, space, bar, space at guard height, 5 modules in all.
        /// </summary>
        void Ean8InnerGuardBar(BarcodeCanvas canvas, ref double barcodeLeft, double barsTop)
        {
            Code128RanslateSpace(canvas, ref barcodeLeft, barsTop, 1, scaledBarHeight);
            Code128TranslateBar(canvas, ref barcodeLeft, barsTop, 1, scaledBarHeight);
            Code128RanslateSpace(canvas, ref barcodeLeft, barsTop, 1, scaledBarHeight);
            Code128TranslateBar(canvas, ref barcodeLeft, barsTop, 1, scaledBarHeight);
            Code128RanslateSpace(canvas, ref barcodeLeft, barsTop, 1, scaledBarHeight);
        }

        /// <summary>
        /// Leaves 7 blank modules after the UPC-E end guard without drawing anything.
        /// </summary>
        void Ean8EndingGuardBar(BarcodeCanvas canvas, ref double barcodeLeft)
        {
            barcodeLeft += scaledBarWidth * 7;
        }

        /// <summary>
        /// Draws the centre pattern plus one more bar, 6 modules, which closes a UPC-E symbol.
        /// </summary>
        void Ean8InnerGuardBarEnd(BarcodeCanvas canvas, ref double barcodeLeft, double barsTop)
        {
            Ean8InnerGuardBar(canvas, ref barcodeLeft, barsTop);
            Code128TranslateBar(canvas, ref barcodeLeft, barsTop, 1, scaledBarHeight);
        }

        /// <summary>
        /// Labels one digit at 3.5 modules past barcodeLeft, the middle of a 7-module digit, one
        /// module below the data bars. The field offset is added here because callers pass local
        /// positions. Nothing is drawn when measuring.
        /// </summary>
        void DrawUpperEan8Char(BarcodeCanvas canvas, double barcodeLeft, double barsTop, char val)
        {
            if (actuallyNotDraw)
                return;
            double x = barcodeLeft + 7 * scaledBarWidth / 2;
            double y = barsTop + scaledBarsSpace + scaledBarWidth;
            canvas.DrawChar(this.barcodeLeft + x, y, val);
        }

        /// <summary>
        /// Unlike the digit labels, x is used exactly as passed.
        /// </summary>
        void DrawCode128String(BarcodeCanvas canvas, double barcodeLeft, double barsTop, string text)
        {
            if (actuallyNotDraw)
                return;
            double x = barcodeLeft;
            double y = barsTop + scaledBarsSpace + scaledBarWidth;
            canvas.DrawString(this.barcodeLeft + x, y, text);
        }

        void DrawUpperEan8Char(BarcodeCanvas canvas, ref double barcodeLeft, double barsTop, char val)
        {
            DrawUpperEan8Char(canvas, ref barcodeLeft, barsTop, val, true);
        }

        /// <summary>
        /// Draws bar, space, bar, space in table order. With drawChar false, UPC-A can place its
        /// labels elsewhere.
        /// </summary>
        void DrawUpperEan8Char(BarcodeCanvas canvas, ref double barcodeLeft, double barsTop, char val, bool drawChar)
        {
            if (drawChar)
                DrawUpperEan8Char(canvas, barcodeLeft, barsTop, val);
            int index = val - '0';
            int[] set = sets[index];
            Code128TranslateBar(canvas, ref barcodeLeft, barsTop, set[0], scaledBarsSpace);
            Code128RanslateSpace(canvas, ref barcodeLeft, barsTop, set[1], scaledBarsSpace);
            Code128TranslateBar(canvas, ref barcodeLeft, barsTop, set[2], scaledBarsSpace);
            Code128RanslateSpace(canvas, ref barcodeLeft, barsTop, set[3], scaledBarsSpace);
        }

        void DrawLowerEan8Char(BarcodeCanvas canvas, ref double barcodeLeft, double barsTop, char val)
        {
            DrawLowerEan8Char(canvas, ref barcodeLeft, barsTop, val, true);
        }

        /// <summary>
        /// Uses the same widths as the upper form but starts with a space: space, bar, space, bar.
        /// </summary>
        void DrawLowerEan8Char(BarcodeCanvas canvas, ref double barcodeLeft, double barsTop, char val, bool drawChar)
        {
            if (drawChar)
                DrawUpperEan8Char(canvas, barcodeLeft, barsTop, val);
            int index = val - '0';
            int[] set = sets[index];
            Code128RanslateSpace(canvas, ref barcodeLeft, barsTop, set[0], scaledBarsSpace);
            Code128TranslateBar(canvas, ref barcodeLeft, barsTop, set[1], scaledBarsSpace);
            Code128RanslateSpace(canvas, ref barcodeLeft, barsTop, set[2], scaledBarsSpace);
            Code128TranslateBar(canvas, ref barcodeLeft, barsTop, set[3], scaledBarsSpace);
        }

        void DrawUpperEan8CharReverse(BarcodeCanvas canvas, ref double barcodeLeft, double barsTop, char val)
        {
            DrawUpperEan8CharReverse(canvas, ref barcodeLeft, barsTop, val, true);
        }

        /// <summary>
        /// Reads the widths back to front and starts with a space; the digit label is still drawn.
        /// </summary>
        void DrawUpperEan8CharReverse(BarcodeCanvas canvas, ref double barcodeLeft, double barsTop, char val, bool drawChar)
        {
            if (drawChar)
                DrawUpperEan8Char(canvas, barcodeLeft, barsTop, val);
            int index = val - '0';
            int[] set = sets[index];
            Code128RanslateSpace(canvas, ref barcodeLeft, barsTop, set[3], scaledBarsSpace);
            Code128TranslateBar(canvas, ref barcodeLeft, barsTop, set[2], scaledBarsSpace);
            Code128RanslateSpace(canvas, ref barcodeLeft, barsTop, set[1], scaledBarsSpace);
            Code128TranslateBar(canvas, ref barcodeLeft, barsTop, set[0], scaledBarsSpace);
        }

        /// <summary>
        /// A space only advances the position by elementLength modules.
        /// </summary>
        void Code128RanslateSpace(BarcodeCanvas canvas, ref double barcodeLeft, double barsTop, double elementLength, double scaledBarHeight)
        {
            barcodeLeft += elementLength * scaledBarWidth;
        }

        /// <summary>
        /// The rectangle's x adds the field offset to the local running position. The position
        /// advances in both passes, so a measuring pass ends where drawing would.
        /// </summary>
        void DrawVertElement(BarcodeCanvas canvas, ref double barcodeLeft, double barsTop, double elementLength, double scaledBarHeight)
        {
            double width = elementLength * scaledBarWidth;
            if (!actuallyNotDraw)
                canvas.DrawRect(this.barcodeLeft + barcodeLeft, barsTop, width, scaledBarHeight);
            barcodeLeft += width;
        }

        /// <summary>
        /// Accepts exactly length or length + 1 characters, all in '0'..'9'; anything else throws
        /// ArgumentException with the same message.
        /// </summary>
        void CheckContent(string content, int length)
        {
            string ex = string.Format("Barcode content has to be {0} or {1} numbers.", length, length + 1);
            if (!(content.Length == length || content.Length == length + 1))
                throw new ArgumentException(ex);
            for (int i = 0; i < content.Length; i++)
            {
                if (content[i] < '0' || content[i] > '9')
                    throw new ArgumentException(ex);
            }
        }

        /// <summary>
        /// Shared by all instances and loaded on first use.
        /// </summary>
        static int[,] c128Table;

        static int[,] GetC128Table()
        {
            if (c128Table == null)
                LoadC128Table();
            return c128Table;
        }
 
        /// <summary>
        /// Reads the embedded resource line by line; row n holds the six space-separated widths for
        /// code point n, across 107 rows. A missing resource, a line with fewer than six numbers or
        /// more than 107 lines makes it throw.
        /// </summary>
        static void LoadC128Table()
        {
            c128Table = new int[107, 6];
            Assembly asm = Assembly.GetExecutingAssembly();
            string fileName = "IxvoTran.Code128Table.txt";
            using (Stream stream = asm.GetManifestResourceStream(fileName))
            using (StreamReader readStream = new StreamReader(stream))
            {
                int xPos = 0;
                while (!readStream.EndOfStream)
                {
                    string line = readStream.ReadLine();
                    string[] numbers = line.Split(' ');
                    for (int yPos = 0; yPos < 6; yPos++)
                        c128Table[xPos, yPos] = int.Parse(numbers[yPos]);
                    xPos++;
                }
            }
        }
    }
}
