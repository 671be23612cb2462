/*
 * Turns drawing values into the strings an SVG writer needs: lengths in several GraphicsUnit
 * kinds, colours, text alignment, pen widths, hatch pattern paths and images as base64 PNG. The
 * core is a custom formatter. GetFormat hands the object itself to string.Format, which then calls
 * Format for each placeholder; Format switches on the format code (ID, ALG, CLR, PCLR, BCLR, PWDT,
 * U, UM) and writes other numbers with its own decimal separator. The instance state is UnitScale,
 * pageScale, MeasureUnit, the NumberFormatInfo and the ID counter; the constructors set it, and
 * Format and FontScale read it. The static helpers convert units by way of inches and take the
 * screen DPI from GetPPI, which calls into Win32; image placement measures against a Graphics made
 * from the active window.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Xml;
using System.Globalization;
using System.Drawing.Drawing2D;
using System.Diagnostics;
using IxvoTran.Drawing;

namespace IxvoTran.Svg
{
    /// <summary>
    /// Пользовательский формат
    /// ICustomFormatter отвечает за самостоятельные переобразования
    /// IFormatProvider обеспечивает поддержку форматированного вывода в строку
    /// </summary>
    internal sealed class UnitFormatter : ICustomFormatter, IFormatProvider
    {
        #region глобальный удалятель
        /// <summary>
        /// Read by GetPPI with a device context that GetDC has just returned.
        /// </summary>
        [DllImport("gdi32.dll", CharSet = CharSet.Auto, SetLastError = true)]
        public static extern int GetDeviceCaps(IntPtr hdc, int nIndex);

        [DllImport("User32.DLL")]
        public static extern IntPtr GetActiveWindow();

        /// <summary>
        /// A DC from GetDC has to be handed back through ReleaseDC with the same window handle;
        /// GetPPI does this right after its single read.
        /// </summary>
        [DllImport("User32.DLL")]
        public static extern IntPtr GetDC(IntPtr hWnd);

        [DllImport("user32.dll")]
        internal static extern int ReleaseDC(IntPtr hWnd, IntPtr hDC);
        #endregion
        #region Вспомогательные поля и функции для работы со шрифтами
        /// <summary>
        /// Estimates extra spacing per letter by measuring runs of 100 and 50 letters with the
        /// given GdiGraphics. Whatever error occurs in building or measuring yields 0 rather than
        /// an exception.
        /// </summary>
        public static float GetLetterSpacing(GdiGraphics g, Font font)
        {
            string src = "";
            string lng = "";

            float spacing = 0;
            // Kept as float, so the loops run to 100 and to 50 letters.
            float letterCount = 100;

            try
            {
                for (int i = 0; i < letterCount; i++)
                {
                    src += "x";
                }
                for (int i = 0; i < letterCount / 2; i++)
                {
                    lng += "x";
                }
                SizeF size = g.MeasureString(src, font);
                SizeF sizelng = g.MeasureString(lng, font);

                // If each measured width is the letter widths plus a fixed extra p, then w100 =
                // 100c + p and w50 = 50c + p. The letter widths cancel in |w100 - 2*w50| = p, and
                // p is spread over the 49 gaps of the shorter run. For example, widths 610 and 310
                // give |610 - 620| / 49 ≈ 0.204.
                spacing = Math.Abs(size.Width - sizelng.Width * 2) / (lng.Length - 1);
            }
            catch (Exception)
            {
                spacing = 0;
            }


            return spacing;
        }

        /// <summary>
        /// Uses half the width that MeasureString reports for a single space; any exception during
        /// measuring gives 0.
        /// </summary>
        public static float GetWordSpacing(IxvoTran.Drawing.GdiGraphics g, Font font)
        {
            float spacing;
            try
            {
                spacing = g.MeasureString(" ", font).Width / 2; //очень приблизительно, по факту это одна треть широты типого пробела для разных шрифтов
            }
            catch (Exception)
            {
                spacing = 0;
            }


            return spacing;
        }


        #endregion
        /// <summary>
        /// Определяет, поддерживается ли нативной библиотекой (GDI+) единица измерения
        /// </summary>
        /// <param name="gu">Единица измерения</param>
        /// <returns>Поддерживается или нет</returns>
        public static bool IsUnitAccepted(GraphicsUnit gu)
        {
            // True only for Inch, Millimeter, Pixel and Point, since UnitName2Css returns an empty
            // string for Display, World, Document and any other value.
            return UnitName2Css(gu) != "";
		}
        /// <summary>
        /// Возвращает символьное представление единицы измерения
        /// </summary>
        /// <param name="gu">Единица измерения</param>
        /// <returns>Символьное представление единицы измерения или пустая строка</returns>
        public static string UnitName2Css(GraphicsUnit gu)
        {
            // Maps a unit to the CSS length suffix written after SVG numbers. The empty string
            // means "no suffix" and also serves as the unsupported signal that IsUnitAccepted
            // tests.
            string tag="";
			switch (gu)
			{
				case GraphicsUnit.Display:
					tag="";
					break;
				case GraphicsUnit.Inch:
					tag="in";
					break;
				case GraphicsUnit.Millimeter:
					tag="mm";
					break;
				case GraphicsUnit.Pixel:
					tag="px";
					break;
				case GraphicsUnit.Point:
					tag="pt";
					break;
				case GraphicsUnit.World:
					tag="";
					break;
				case GraphicsUnit.Document:
					tag="";
					break;
				default:
					tag="";
					break;
			}
			return tag;
		}

        /// <summary>
        /// Функция преобразует размер из одних единиц измерения в другие, скорее вспомогательный метод для более концисного написания кода
        /// упрощающего работы с размерами  
        /// </summary>
        /// <param name="ValueToBeConverted">Значение для преобразования</param>
        /// <param name="UnitFrom">Исходные единицы измерения</param>
        /// <param name="UnitTo">Конечные единицы измерения</param>
        /// <param name="UnitDef">Единица измерения по умолчанию</param>
        public static double Unit2Unit(double ValueToBeConverted, GraphicsUnit UnitFrom, GraphicsUnit UnitTo, GraphicsUnit UnitDef)
        {
            // Queries the screen DPI afresh through GetPPI on each call, so every conversion makes
            // three Win32 calls; pass PixPerInch to the other overload to avoid that.
            return Unit2Unit(ValueToBeConverted, UnitFrom, UnitTo, UnitDef, GetPPI());
        }

        /// <summary>
        /// Функция преобразует размер из одних единиц измерения в другие, скорее вспомогательный метод для более концисного написания кода
        /// упрощающего работы с размерами  
        /// </summary>
        /// <param name="ValueToBeConverted">Значение для преобразования</param>
        /// <param name="UnitFrom">Исходные единицы измерения</param>
        /// <param name="UnitTo">Конечные единицы измерения</param>
        /// <param name="UnitDef">Единица измерения по умолчанию</param>
        /// <param name="PixPerInch">User DPI</param>
        public static double Unit2Unit(double ValueToBeConverted, GraphicsUnit UnitFrom, GraphicsUnit UnitTo, GraphicsUnit UnitDef, float PixPerInch)
        {
            double Result = 0;
            double Inch = 0;

            try
            {
                // World on either side is replaced by UnitDef. If UnitDef is World as well,
                // neither switch below has a World case, so Inch and Result stay 0 unless both
                // sides are equal.
                UnitFrom = (UnitFrom == GraphicsUnit.World ? UnitDef : UnitFrom);
                UnitTo = (UnitTo == GraphicsUnit.World ? UnitDef : UnitTo);

                // Equal units skip the arithmetic and return the value exactly, with no rounding
                // through inches.
                if (UnitTo != UnitFrom)
                {
                    //
                    //приводим к дюймам
                    switch (UnitFrom)
                    {
                        // Each source unit goes to inches: the code counts Display as 75 per inch,
                        // Document as 300, Point as 72 and Pixel as PixPerInch. A PixPerInch of 0
                        // gives infinity in double arithmetic, not an exception.
                        case GraphicsUnit.Display:
                            Inch = ValueToBeConverted / 75;
                            break;
                        case GraphicsUnit.Document:
                            Inch = ValueToBeConverted / 300;
                            break;
                        case GraphicsUnit.Inch:
                            Inch = ValueToBeConverted;
                            break;
                        case GraphicsUnit.Millimeter:
                            // With this divisor, 25.4 mm becomes 1 in and then 72 pt.
                            Inch = ValueToBeConverted / 25.4;
                            break;
                        case GraphicsUnit.Pixel:
                            Inch = ValueToBeConverted / PixPerInch;
                            break;
                        case GraphicsUnit.Point:
                            Inch = ValueToBeConverted / 72;
                            break;
                    }
                    //
                    //приводим к конечной единице измерения
                    switch (UnitTo)
                    {
                        // Then from inches to the target. For example, 10 mm gives 0.3937 in and
                        // then 28.35 pt; 96 px at 96 PPI gives 1 in and then 25.4 mm. An unmatched
                        // target leaves Result at 0.
                        case GraphicsUnit.Display:
                            Result = Inch * 75;
                            break;
                        case GraphicsUnit.Document:
                            Result = Inch * 300;
                            break;
                        case GraphicsUnit.Inch:
                            Result = Inch;
                            break;
                        case GraphicsUnit.Millimeter:
                            Result = Inch * 25.4;
                            break;
                        case GraphicsUnit.Pixel:
                            Result = Inch * PixPerInch;
                            break;
                        case GraphicsUnit.Point:
                            Result = Inch * 72;
                            break;
                    }
                }
                else 
                {
                    Result = ValueToBeConverted;
                }
            }
            catch (Exception err)
            {
                // Errors are only traced, and the caller gets the 0 that Result started with.
                System.Diagnostics.Trace.WriteLine(err.Message);
            }

            return Result;
        }

        /// <summary>
        /// Преобразует объект Color к строке
        /// </summary>
        /// <param name="cr">Цвет</param>
        /// <returns>Строка с цветом в формате #RRGGBB для SVG</returns>
        public static string Color2Str(Color cr)
        {
            // If formatting throws, the default black is what gets returned.
            string strColor = "#000000";
            try
            {
                //ключевое слово transparent пока не поддерживается
                if (cr == Color.Transparent)
                {
                    strColor = "none";
                }
                else
                {
                    // Two uppercase hex digits per channel with alpha dropped; Color.FromArgb(128,
                    // 255, 0, 16) gives "#FF0010".
                    strColor = string.Format("#{0:X2}{1:X2}{2:X2}", cr.R, cr.G, cr.B);
                }
            }
            catch (Exception err)
            {
                Trace.WriteLine(string.Format("{0} error {1}\n", "SvgManager.Color2Str", err.Message));
            }

            //это костыль.
            //отсутствие цветов в SVG компенсируется созданием таких цветов "#FFFFFF" i Color.A==0
            //в таком случае будет использован стиль fill:none
            if (strColor == "#FFFFFF" && cr.A == 0)
            {
                strColor = "none";
            }
            return strColor;
        }

        /// <summary>
        /// Преобразует выравнивание в формат SVG
        /// </summary>
        /// <param name="sa">Позиция</param>
        /// <returns>Строка в формате SVG</returns>
        public static string Align2Str(StringAlignment sa)
        {
            // Values outside the three cases return an empty string, so no text-anchor is written
            // and SVG's own default applies.
            string style = "";
            switch (sa)
            {
                case StringAlignment.Center:
                    style = "text-anchor:middle";
                    break;
                case StringAlignment.Far:
                    style = "text-anchor:end";
                    break;
                case StringAlignment.Near:
                    style = "text-anchor:start";
                    break;
            }
            return style;
        }

        /// <summary>
        /// Writes the path data for one hatch tile of side fPatternDim into the given SVG pattern
        /// element. It sets the pattern's width and height, then reuses or creates its path child
        /// and sets d and, for dashed styles, stroke-dasharray. It returns that path node, or null
        /// when PatternNode or doc is null.
        /// </summary>
        public static XmlNode HatchStyle2String(HatchStyle hs, float fPatternDim, ref XmlNode PatternNode, XmlDocument doc, string uri)
        {
            // Defaults: a square tile whose path traces the tile outline, so repeated tiles form a
            // grid. InvariantCulture keeps '.' as the decimal mark whatever the current culture.
            string path = string.Format(CultureInfo.InvariantCulture, "M 0 0 L 0 {0} L {0} {0} L {0} 0 z", fPatternDim);
            string pattern_width = string.Format(CultureInfo.InvariantCulture, "{0}", fPatternDim);
            string pattern_height = string.Format(CultureInfo.InvariantCulture, "{0}", fPatternDim);
            string dasharray = "";
            XmlNode ret = null;
            switch(hs)
            {
                case HatchStyle.Cross:
                    path = string.Format(CultureInfo.InvariantCulture, "M 0 0 L 0 {0} L {0} {0} L {0} 0 z", fPatternDim);
                    break;

                case HatchStyle.DashedHorizontal:
                    // Dashes and gaps are each a third of the tile; with fPatternDim 5 this is
                    // "1.666667 , 1.666667" on the line "M 0 2.5 L 5 2.5".
                    dasharray = string.Format(CultureInfo.InvariantCulture, "{0} , {1}", fPatternDim / 3f, fPatternDim / 3f);
                    path = string.Format(CultureInfo.InvariantCulture, "M 0 {1} L {0} {1}", fPatternDim, fPatternDim/2);
                    break;

                case HatchStyle.Horizontal:
                case HatchStyle.LightHorizontal:
                case HatchStyle.DarkHorizontal:
                    path = string.Format(CultureInfo.InvariantCulture, "M 0 {1} L {0} {1}", fPatternDim, fPatternDim / 2);
                    break;

                case HatchStyle.HorizontalBrick:
                    // A brick tile is half as high as it is wide; with 5 the tile is 5 by 2.5 and
                    // the path is the rectangle "M 0 0 L 0 2.5 L 5 2.5 L 5 0 z".
                    path = string.Format(CultureInfo.InvariantCulture, "M 0 0 L 0 {1} L {0} {1} L {0} 0 z", fPatternDim, fPatternDim / 2);
                    pattern_width = string.Format(CultureInfo.InvariantCulture, "{0}", fPatternDim);
                    pattern_height = string.Format(CultureInfo.InvariantCulture, "{0}", fPatternDim / 2f);
                    break;

                case HatchStyle.DashedVertical:
                    dasharray = string.Format(CultureInfo.InvariantCulture, "{0} , {1}", fPatternDim / 3f, fPatternDim / 3f);
                    path = string.Format(CultureInfo.InvariantCulture, "M {1} {0} L {1} 0", fPatternDim, fPatternDim / 2);
                    break;

                case HatchStyle.Vertical:
                case HatchStyle.LightVertical:
                case HatchStyle.DarkVertical:
                    path = string.Format(CultureInfo.InvariantCulture, "M {1} {0} L {1} 0", fPatternDim, fPatternDim / 2);
                    break;

                case HatchStyle.LightUpwardDiagonal:
                case HatchStyle.DarkUpwardDiagonal:
                    // From bottom-left to top-right of the tile, since SVG y grows downward; with
                    // 5 this is "M 0 5 L 5 0".
                    path = string.Format(CultureInfo.InvariantCulture, "M 0 {0} L {0} 0", fPatternDim, fPatternDim / 2);
                    break;

                case HatchStyle.DashedUpwardDiagonal:
                    dasharray = string.Format(CultureInfo.InvariantCulture, "{0} , {1}", fPatternDim / 3f, fPatternDim / 3f);
                    path = string.Format(CultureInfo.InvariantCulture, "M 0 {0} L {0} 0", fPatternDim, fPatternDim / 2);
                    break;

                case HatchStyle.DashedDownwardDiagonal:
                    dasharray = string.Format(CultureInfo.InvariantCulture, "{0} , {1}", fPatternDim / 3f, fPatternDim / 3f);
                    path = string.Format(CultureInfo.InvariantCulture, "M 0 0 L {0} {0}", fPatternDim, fPatternDim / 2);
                    break;

                case HatchStyle.LightDownwardDiagonal:
                case HatchStyle.DarkDownwardDiagonal:
                    path = string.Format(CultureInfo.InvariantCulture, "M 0 0 L {0} {0}", fPatternDim, fPatternDim / 2);
                    break;

                case HatchStyle.BackwardDiagonal:
                    path = string.Format(CultureInfo.InvariantCulture, "M {0} {0} L 0 0", fPatternDim);
                    break;

                case HatchStyle.ForwardDiagonal:
                    path = string.Format(CultureInfo.InvariantCulture, "M 0 0 L {0} {0}", fPatternDim);
                    break;

                case HatchStyle.DottedGrid:
                    // Keeps the square outline path and only adds a three-value dash pattern of a
                    // fifth of the tile each.
                    dasharray = string.Format(CultureInfo.InvariantCulture, "{0} , {1} , {2}", fPatternDim / 5f, fPatternDim / 5f, fPatternDim / 5f);
                    break;

                case HatchStyle.DiagonalCross:
                    path = string.Format(CultureInfo.InvariantCulture, "M 0 0 L {0} {0} M 0 {0} L {0} 0", fPatternDim, fPatternDim / 2);
                    break;

                case HatchStyle.Percent05:
                    // A short horizontal stroke across the middle fifth of the tile at half
                    // height; with 5 this is "M 2 2.5 L 3 2.5".
                    path = string.Format(CultureInfo.InvariantCulture, "M {0} {1} L {2} {3}", fPatternDim * 0.4f, fPatternDim / 2f, fPatternDim * 0.6f, fPatternDim / 2f);
                    break;

                default:
                    path = string.Format(CultureInfo.InvariantCulture, "M 0 0 L 0 {0} L {0} {0} L {0} 0 z", fPatternDim, fPatternDim / 2);
                    break;
            }

            // When either PatternNode or doc is null, nothing is changed and null is returned.
            if (PatternNode != null && doc != null)
            {

                if (PatternNode.Attributes["width"] == null)
                    PatternNode.Attributes.Append(doc.CreateAttribute("width"));
                PatternNode.Attributes["width"].Value = pattern_width;

                if (PatternNode.Attributes["height"] == null)
                    PatternNode.Attributes.Append(doc.CreateAttribute("height"));
                PatternNode.Attributes["height"].Value = pattern_height;

                // Only the first child whose name is exactly "path" is reused; any later path
                // children are left as they are.
                foreach (XmlNode n in PatternNode.ChildNodes)
                {
                    if (n.Name == "path")
                    {
                        ret = n;
                        break;
                    }
                }

                // A new path element is created in the namespace uri so it matches the SVG
                // document. InsertAfter with LastChild appends it, and on an empty pattern the
                // null reference inserts it as the only child.
                ret = ret == null ? PatternNode.InsertAfter(doc.CreateNode(XmlNodeType.Element, "path", uri), PatternNode.LastChild) : ret;

                if (ret != null)
                {
                    if (ret.Attributes["d"] == null)
                        ret.Attributes.Append(doc.CreateAttribute("d"));
                    ret.Attributes["d"].Value = path;
                    
                    // stroke-dasharray is written only for styles that set one above.
                    if (dasharray != "")
                    {
                        if (ret.Attributes["stroke-dasharray"] == null)
                            ret.Attributes.Append(doc.CreateAttribute("stroke-dasharray"));
                        ret.Attributes["stroke-dasharray"].Value = dasharray;
                    }
                }
            }

            return ret;
        }

        /// <summary>
        /// Вычисляет множитель для масштабирования объекта Graphics
        /// </summary>
        /// <param name="guSource">? Используемые едининицы измерения</param>
        /// <param name="guTarget">Целевые единицы измерения</param>
        /// <returns>Масштабный множитель</returns>
        public static float GetUnitsScale(GraphicsUnit guSource, GraphicsUnit guTarget)
        {
            // Returns how many target units one source unit makes, with World counted as Pixel.
            // Millimeter to Pixel at 96 PPI gives 1 / 25.4 * 96 ≈ 3.78.
            if (guSource != guTarget)
            {
                //в контексте масштабирования объекта Graphics единица измерения передается как pixel
                return (float)UnitFormatter.Unit2Unit(1, guSource, guTarget, GraphicsUnit.Pixel, GetPPI());
            }
            return 1;
        }

        /// <summary>
        /// Возвращает User DPI
        /// </summary>
        public static float GetPPI()
        {
            // GetDC with the handle of the active window. A zero handle, when the thread has no
            // active window, makes Win32 return the screen DC.
            IntPtr hw = GetActiveWindow();
            IntPtr hdc = GetDC(hw);

            float src = GetDeviceCaps(hdc, 88) /* 88 = screen logical pixels per inch */;
            // Releases the DC before returning, so each call holds it only for the one read.
            ReleaseDC(hw, hdc);
            return src;
        }

        #region Вспомогательные поля и константы

        /// <summary>
        /// ? Ориентировочное значение размера пикселя используется для измерений
        /// но как оказалось на точность измерений это не влияет
        /// из за зависимости от типа матрицы
        /// </summary>
        public float UnitScale = 0.0833333358168602f;

        /// <summary>
        /// Значение масштабного множителя свойства Graphics.PageScale
        /// </summary>
        private float pageScale = 1;

        internal float FontScale
        {
            get
            {
                // Scales by pageScale alone, and adds UnitScale only when MeasureUnit has a CSS
                // suffix (in, mm, px, pt).
                float scale = pageScale;
                if (IsUnitAccepted(MeasureUnit))
                {
                    scale *= UnitScale;
                }
                return scale;
            }
        }

        /// <summary>
        /// Внутренний номер последнего сгенерированного ключа
        /// </summary>
        private long InnerID = 255+1;

        /// <summary>
        /// Установленные единицы измерения Graphics.Unit
        /// </summary>
        private GraphicsUnit MeasureUnit = GraphicsUnit.Millimeter;
        #endregion

        #region Конструкторы и обновление объекта
        /// <summary>
        /// Конструктор
        /// </summary>
        /// <param name="g">Объект Graphics от которого беруться важные для работы характеристики</param>
        /// <param name="gu">Единица измерения по умолчанию</param>
        public UnitFormatter(Graphics g, GraphicsUnit gu)
            : this(GetUnitsScale(gu, GraphicsUnit.Pixel) * g.PageScale, ".", gu, 1) //в координат в пикселях
        {
        }
        /// <summary>
        /// Конструктор
        /// </summary>
        /// <param name="scale">Масштабирование</param>
        /// <param name="separator">Разделитель</param>
        /// <param name="gu">Единица измерения по умолчанию</param>
        /// <param name="pageScale">Значение масштабного множителя свойства Graphics.PageScale</param>
        public UnitFormatter(float scale, string separator, GraphicsUnit gu, float pageScale)
        {
            UnitScale = scale;
            MeasureUnit = gu;
            this.pageScale = pageScale;
            // A fresh NumberFormatInfo carrying the chosen decimal separator is used for U, UM and
            // plain numbers; PWDT writes with InvariantCulture instead.
            fi = new System.Globalization.NumberFormatInfo();
            fi.NumberDecimalSeparator = separator;
        }

        #endregion

        /// <summary>
        /// Генерит ID
        /// </summary>
        /// <returns>Новый ID</returns>
        public long NextID()
        {
            // Pre-increment, so the first call on a new instance returns 257, which the ID code
            // writes as "101".
            return ++InnerID;
        }

        /// <summary>		
        /// Сброс генератора ID
        /// </summary>
        public void ResetID()
        {
            // After a reset the next NextID returns 1.
            InnerID = 0;
        }

        #region ICustomFormatter Members
        /// <summary>
        /// Возвращает объект форматирования
        /// </summary>
        /// <param name="argType">Тип запрашимого форматера</param>
        /// <returns>Объект форматер</returns>
        public object GetFormat(Type argType)
        {
            // Returning this for ICustomFormatter is what makes string.Format(formatter, "{0:U}",
            // x) call Format below; requests for any other type go to the current culture.
            if (argType == typeof(ICustomFormatter)) return this;
            return CultureInfo.CurrentCulture.GetFormat(argType);
        }

        /// <summary>
        /// Преобразует числа к строке
        /// </summary>
        /// <param name="formatString">XXX=ID - ID, XXX=ALG - alin, XXX=C - color, U - unit </param>
        /// <param name="argToBeFormatted">Значения для преобразования</param>
        /// <returns>Строка</returns>
        public string Format(string formatString, object argToBeFormatted, IFormatProvider provider)
        {

            double value = 0;
            // Calling GetType needs a non-null argument; a null argumentToBeFormatted throws here.
            bool IsNumeric = IsNumericType(argToBeFormatted.GetType());

            if (formatString != null)
            {
                // Codes are trimmed and matched case-sensitively; an unknown code falls through to
                // the numeric or IFormattable handling below.
                switch (formatString.Trim())
                {
                    case "ID":
                        if (IsNumeric)
                        {
                            // Hex with at least three digits and no prefix, so 26 gives "01A";
                            // non-numeric values are written with ToString.
                            return string.Format("{0:X3}", argToBeFormatted);
                        }
                        else
                        {
                            return argToBeFormatted.ToString();
                        }

                    case "ALG":
                        if (argToBeFormatted is StringAlignment)
                        {
                            return string.Format("{0}", Align2Str((StringAlignment)argToBeFormatted));
                        }
                        return argToBeFormatted.ToString();

                    case "CLR":
                        if (argToBeFormatted is Color)
                        {
                            return (string.Format("{0}", Color2Str((Color)argToBeFormatted)));
                        }
                        return argToBeFormatted.ToString();

                    case "PCLR":
                        if (argToBeFormatted is Pen)
                        {
                            // The pen colour comes from its brush when it has one, and becomes
                            // "none" when ColorFromPen falls back to Transparent.
                            return string.Format("{0}",Color2Str(ColorFromPen(argToBeFormatted as Pen)));
                        }
                        return argToBeFormatted.ToString();

                    case "BCLR":
                        if (argToBeFormatted is Brush)
                        {
                            // ColorFromBrush throws ArgumentException for brush types it does not
                            // know, and nothing here catches it, so the exception reaches the
                            // caller of string.Format.
                            return (string.Format("{0}", Color2Str(ColorFromBrush(argToBeFormatted as Brush))));
                        }
                        return argToBeFormatted.ToString();

                    case "PWDT":
                        Pen p = argToBeFormatted as Pen;
                        if (p != null)
                        {
                            float w = p.Width;
                            // A zero width is a hairline. It becomes 1 / (UnitScale * pageScale)
                            // in the current units: with UnitScale 3.78 pixels per mm and
                            // pageScale 1, the width is about 0.2646, which is one pixel in mm.
                            if (w == 0)
                            {
                                w = 1;
                                // расчет ширины тонкой линии в текущей системе измерения координат
                                if (IsUnitAccepted(MeasureUnit))
                                {
                                    w /= (UnitScale * pageScale);
                                }
                            }
                            return string.Format(CultureInfo.InvariantCulture, "{0}", w);
                        }

                        return argToBeFormatted.ToString();
                }
            }


            if (IsNumeric)
            {
                try
                {
                    // Every numeric type is converted to double; a char gives its code value.
                    if (argToBeFormatted is float)
                        value = (float)argToBeFormatted;
                    else if (argToBeFormatted is double)
                        value = (double)argToBeFormatted;
                    else if (argToBeFormatted is long)
                        value = (long)argToBeFormatted;
                    else if (argToBeFormatted is char)
                        value = (char)argToBeFormatted;
                    else
                        value = System.Convert.ToDouble(argToBeFormatted, CultureInfo.InvariantCulture);
                }
                catch (Exception err)
                {
                    // On a failed conversion value stays 0, and 0 is written.
                    System.Diagnostics.Trace.WriteLine(err.Message);
                }

                if (formatString != null)
                {
                    switch (formatString.Trim())
                    {
                        case "U":
                            // U writes the bare number, multiplied by UnitScale only when the unit
                            // has no CSS suffix; 10 in mm gives "10", while in World with
                            // UnitScale 2 it gives "20".
                            return string.Format(fi, "{0}", value * (IsUnitAccepted(MeasureUnit) ? 1 : UnitScale));
                        case "UM":
                            // UM also applies pageScale and appends the suffix; 10 in mm with
                            // pageScale 2 gives "20mm", while units without a suffix get no text
                            // after the number.
                            return string.Format(fi, "{0}{1}", value * pageScale * (IsUnitAccepted(MeasureUnit) ? 1 : UnitScale), IsUnitAccepted(MeasureUnit) ? UnitName2Css(MeasureUnit) : "");
                    }
                }

                // Any other code, or none, writes the number with fi alone, so the requested
                // format string is ignored for numbers.
                return string.Format(fi, "{0}", value);
            }

            // Non-numeric formattable values such as DateTime get the code and the provider
            // unchanged.
            if (argToBeFormatted is IFormattable)
                return ((IFormattable)argToBeFormatted).ToString(formatString, provider);



            return argToBeFormatted.ToString();

        }
        #endregion

        public System.Globalization.NumberFormatInfo fi;

        public static float PatternSize = 5f;


        #region объекты
        #region IMAGE
        /// <summary>
        /// Get image width and height
        /// </summary>
        public static bool GetImageDim(System.Drawing.Image pict, RectangleF rect, ImageAlign ppos, ref float picw, ref float pich, ref float xoff, ref float yoff)
        {
            // On success picw/pich hold the drawn size and xoff/yoff the top-left corner inside
            // rect for the chosen alignment. The result is false for an empty rect, an unhandled
            // alignment or any exception.
            bool bret;
            Graphics g = null;

            try
            {
                // This return comes before any ref output is written, so callers see the values
                // they passed in.
                if (rect.Equals(RectangleF.Empty))
                {
                    return false;
                }

                xoff = 0.0f;
                yoff = 0.0f;

                // The Graphics is disposed in finally, which also covers the return false taken
                // for an unknown alignment below.
                g = Graphics.FromHwnd(GetActiveWindow());
                setTransforms(g);
                

                // Natural size: pixels divided by the image's own DPI gives inches, and times the
                // screen DPI and PageScale gives device units. A 200 px wide image at 96 dpi on a
                // 96 DPI screen with PageScale 1 is 200 wide.
                RectangleF drect = RectangleF.FromLTRB(0, 0, pict.Size.Width / pict.HorizontalResolution * g.DpiX* g.PageScale, 
                    pict.Size.Height / pict.VerticalResolution * g.DpiY* g.PageScale);


                // Maps that device-space box back to world coordinates of g, giving the size in
                // document units.
                RectangleF docRect = deviceToDoc(g, drect);
                picw = docRect.Width;
                pich = docRect.Height;

                switch (ppos)
                {
                    case ImageAlign.TopLeft:
                        {
                            xoff = rect.Left;
                            yoff = rect.Top;
                        }
                        break;
                    case ImageAlign.BottomLeft:
                        {
                            xoff = rect.Left;
                            yoff = (rect.Bottom - pich);
                        }
                        break;
                    case ImageAlign.TopRight:
                        {
                            xoff = rect.Right - picw;
                            yoff = rect.Top;
                        }
                        break;
                    case ImageAlign.BottomRight:
                        {
                            xoff = rect.Right - picw;
                            yoff = (rect.Bottom - pich);
                        }
                        break;
                    case ImageAlign.Center:
                        {
                            xoff = (rect.Right + rect.Left - picw) / 2;
                            yoff =  (rect.Bottom + rect.Top - pich) / 2;
                        }
                        break;
                    case ImageAlign.TopCenter:
                        {
                            xoff = (rect.X + rect.Width/ 2 - picw / 2);
                            yoff = rect.Y;
                        }
                        break;
                    case ImageAlign.BottomCenter:
                        {
                            xoff = (rect.X + rect.Width / 2 - picw / 2);
                            yoff = (rect.Bottom - pich);
                        }
                        break;
                    case ImageAlign.MiddleLeft:
                        {
                            xoff = rect.X;
                            yoff = (rect.Y + rect.Height/2 - pich / 2);
                        }
                        break;
                    case ImageAlign.MiddleRight:
                        {
                            xoff = (rect.Right - picw);
                            yoff = (rect.Y + rect.Height/2 - pich / 2);
                        }
                        break;
                    case ImageAlign.Fit:
                        {
                            // Fit keeps the aspect ratio. When the rectangle is relatively wider,
                            // the image takes the full height and is centred horizontally,
                            // otherwise the full width centred vertically. A 200x100 rect at (0,0)
                            // with a 100x100 image gives ratios 2 > 1, so pich 100, picw 100, yoff
                            // 0, xoff 50.
                            float rectY = rect.Bottom - rect.Top;
                            float rectX = rect.Right - rect.Left;

                            // A zero-height rectangle leaves the natural size and offsets 0.
                            if (rectY != 0)
                            {
                                float rectXY = rectX / rectY;
                                float picXY = picw / pich;

                                if (rectXY > picXY)
                                {
                                    pich = rectY;
                                    picw = picXY * pich;
                                    yoff = rect.Top;
                                    xoff = (rect.Right + rect.Left - picw) / 2f;
                                }
                                else
                                {
                                    picw = rectX;
                                    // With a zero picture ratio only picw is set; pich and the
                                    // offsets keep their earlier values.
                                    if (picXY != 0)
                                    {
                                        pich = picw / picXY;
                                        xoff = rect.Left;
                                        yoff = (rect.Bottom + rect.Top - pich) / 2f;
                                    }
                                }
                            }


                        }
                        break;
                    case ImageAlign.Stretch:
                        {
                            // Stretch fills the rectangle exactly and drops the image's aspect
                            // ratio.
                            picw = rect.Right - rect.Left;
                            pich = rect.Bottom - rect.Top;
                            xoff = rect.Left;
                            yoff = rect.Top;
                        }
                        break;
                    case ImageAlign.Tile:
                        {
                            // Tile keeps the natural size and starts at the top-left corner.
                            xoff = rect.Left;
                            yoff = rect.Top;
                        }
                        break;
                    default:
                        // Unlisted alignments return false; finally still disposes g.
                        return false;

                }
                bret = true;
            }
            catch (Exception err)
            {
                Trace.WriteLine(string.Format("{0} error {1}\n", "SvgManager.GetImageDim", err.Message));
                bret = false;
            }
            finally
            {
                if (g != null)
                    g.Dispose();
            }
            return bret;
        }
        #endregion

        public static void setTransforms(System.Drawing.Graphics g)
        {

        }
        /// <summary>
        /// Обратный трансформ
        /// </summary>
        public static RectangleF deviceToDoc(System.Drawing.Graphics g, RectangleF r)
        {
            //перевод в экранные координаты
            PointF[] dp = new PointF[4];
            // All four corners are transformed so that the mapped box can be read from them.
            dp[0].X = r.Left;
            dp[0].Y = r.Top;

            dp[1].X = r.Right;
            dp[1].Y = r.Top;

            dp[2].X = r.Right;
            dp[2].Y =  r.Bottom;

            dp[3].X = r.Left;
            dp[3].Y = r.Bottom;

            // The destination space is World and the source is Device, so points go from device to
            // world coordinates.
            g.TransformPoints(CoordinateSpace.World, CoordinateSpace.Device, dp);

            // Only corners 0 and 2 form the result, so under a rotating transform the box is not
            // the bounding box of all four corners.
            return RectangleF.FromLTRB(dp[0].X, dp[0].Y, dp[2].X, dp[2].Y);
        }

        /// <summary>
        /// Image to Base 64 string
        /// </summary>
        public static string Image2String(Image img)
        {
            // A null image gives null, and so does any failure while saving.
            if (img == null)
                return null;

            try
            {
                System.IO.MemoryStream buff = new System.IO.MemoryStream();
                // Always encoded as PNG whatever the source format, and the bytes are returned as
                // one base64 string.
                img.Save(buff, System.Drawing.Imaging.ImageFormat.Png);
                return System.Convert.ToBase64String(buff.ToArray());
            }
            catch (Exception err)
            {
                Trace.WriteLine(string.Format("{0} error {1}\n", "Image2String", err.Message));
                return null;
            }
        }
        #endregion

        #region Точки
        public static System.Drawing.Point[] PtFromPtF(PointF[] points)
        {
            ArrayList pts = new ArrayList();

            foreach (PointF p in points)
            {
                // The int casts truncate toward zero: 1.7 becomes 1 and -1.7 becomes -1. A null
                // array throws at the foreach.
                pts.Add(new System.Drawing.Point((int)p.X, (int)p.Y));
            }
            return pts.ToArray(typeof(System.Drawing.Point)) as System.Drawing.Point[];
        }

        /// <summary>
        /// Преобразует массив точек в точки с плавающей запятой
        /// </summary>
        /// <param name="points">Массив точек</param>
        /// <returns>Массив точек с плавающей запятой</returns>
        public static PointF[] PtFFromPt(System.Drawing.Point[] points)
        {
            ArrayList pts = new ArrayList();

            foreach (System.Drawing.Point p in points)
            {
                // Every int coordinate converts to float exactly within float's 24-bit precision.
                pts.Add(new PointF(p.X, p.Y));
            }
            return pts.ToArray(typeof(PointF)) as PointF[];
        }
        #endregion

        /// <summary>
        /// Определяет является ли вводимый тип числовым
        /// </summary>
        /// <param name="type">Тип</param>
        /// <returns>Является или нет</returns>
        public static bool IsNumericType(Type type)
        {
            // char counts as numeric here, and Format writes its code value. decimal is not in
            // the list.
            if(
                    type == typeof(int) ||     // signed 32-bit
                    type == typeof(uint) ||    // unsigned 32-bit
                    type == typeof(long) || // signed 64-bit
                    type == typeof(ulong) ||   // unsigned 64-bit
                    type == typeof(short) ||   // signed 16-bit
                    type == typeof(ushort) ||  // unsigned 16-bit
                    type == typeof(byte) ||    // unsigned 8-bit
                    type == typeof(sbyte) ||   // signed 8-bit
                    type == typeof(char) ||    // 16-bit unicode
                    type == typeof(float) ||   // single precision
                    type == typeof(double)     // double precision
                )
            {
                return true;
            }
            return false;
        }

        public static Color ColorFromPen(Pen pen)
        {
            Color _c = Color.Transparent;
            try
            {
                // A null pen gives Transparent. A pen with a brush takes its colour from the
                // brush, and ColorFromBrush's ArgumentException is caught here and also gives
                // Transparent.
                if (pen != null)
                    _c = pen.Brush == null ? pen.Color : UnitFormatter.ColorFromBrush(pen.Brush);
            }
            catch (Exception err)
            {
                _c = Color.Transparent;
                Trace.WriteLine(err.Message);
            }
            return _c;
        }

        public static Color ColorFromBrush(Brush brush)
        {
            System.Drawing.Color b;
            if (brush is System.Drawing.SolidBrush)
            {
                b = (brush as System.Drawing.SolidBrush).Color;
            }
            else if(brush is System.Drawing.Drawing2D.LinearGradientBrush)
            {

                bool ClolorInterpolationEnabled = false;
                try
                {
                    // Reading InterpolationColors can throw when a brush has no interpolation
                    // colours; any exception counts as no interpolation.
                    ClolorInterpolationEnabled = ((System.Drawing.Drawing2D.LinearGradientBrush)brush).InterpolationColors != null;
                }
                catch (Exception )
                {
                    ClolorInterpolationEnabled = false;
                }


                if (ClolorInterpolationEnabled)
                {
                    // A gradient collapses to one representative colour: the first interpolation
                    // colour, otherwise the start colour.
                    b = (brush as System.Drawing.Drawing2D.LinearGradientBrush).InterpolationColors.Colors[0];
                }
                else
                {
                    b = (brush as System.Drawing.Drawing2D.LinearGradientBrush).LinearColors[0];
                }
            }
            else if (brush is System.Drawing.Drawing2D.HatchBrush)
            {
                // Hatch brushes report their background colour, not the hatch line colour.
                b = (brush as System.Drawing.Drawing2D.HatchBrush).BackgroundColor;
            }
            else if (brush is System.Drawing.Drawing2D.PathGradientBrush)
            {
                b = (brush as System.Drawing.Drawing2D.PathGradientBrush).CenterColor;
            }
            else if(brush is System.Drawing.TextureBrush)
            {
                // Texture brushes have no single colour, so white is returned.
                b = Color.White;
            }
            else
            {
                // Other brush types throw; ColorFromPen catches this, the BCLR branch of Format
                // does not.
                throw new ArgumentException("Incorrect brush reference type");
            }
            return b;
        }

        /// <summary>
        /// Проверяет, является ли контур замкнутым
        /// </summary>
        /// <param name="g">Контур</param>
        public static bool IsPathClosed(GraphicsPath g)
        {
            // Bit 0x80 is GDI+'s CloseSubpath marker, and only the last point is checked, so the
            // result describes the final subpath only. An empty path has no last element and
            // throws.
            return ((g.PathTypes[g.PathTypes.Length - 1] & 0x80) != 0);
        }
    }
}
