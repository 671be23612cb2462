using System;
using System.Collections.Generic;
using System.Text;
using System.Windows;
using System.IO;
using System.Xml.Serialization;
using System.Windows.Media.Imaging;
using System.Windows.Media;
using System.Windows.Controls;

namespace IxvoTran.Pdf.Silverlight
{
    public static  class Extensions
    {
        /// <summary>
        /// Describes a font by family, style, weight and size.
        /// </summary>
        public class FontInfo
        {
            System.Windows.Media.FontFamily _family;
            System.Windows.FontStyle _style;
            System.Windows.FontWeight _weight;
            double _size;

            public System.Windows.Media.FontFamily Family
            {
                get { return _family; }
                set { _family = value; }
            }

            public System.Windows.FontStyle Style
            {
                get { return _style; }
                set { _style = value; }
            }

            public System.Windows.FontWeight Weight
            {
                get { return _weight; }
                set { _weight = value; }
            }

            public double Size
            {
                get { return _size; }
                set { _size = value; }
            }
        }

        /// <summary>
        /// Scale
        /// </summary>
        /// <param name="m">same mtx</param>
        /// <param name="scx">scale x</param>
        /// <param name="scy">scale y</param>
        /// <returns>same mtx</returns>
        public static Matrix Scale(this Matrix m, double scx, double scy)
        {
            m.M11 = m.M11 * scx;
            m.M22 = m.M22 * scy;
            return m;
        }

        /// <summary>
        /// Translate
        /// </summary>
        /// <param name="m">same mtx</param>
        /// <param name="tx"> offset x</param>
        /// <param name="ty">offset y</param>
        /// <returns>same mtx</returns>
        public static Matrix Translate(this Matrix m, double tx, double ty)
        {
            m.OffsetX += tx;
            m.OffsetY += ty;
            return m;
        }

        /// <summary>
        /// Rotate
        /// </summary>
        /// <param name="m">same mtx</param>
        /// <param name="radians"></param>
        /// <returns>same mtx</returns>
        public static Matrix Rotate(this Matrix m, double radians)
        {
            double sin = Math.Sin(radians);
            double cos = Math.Cos(radians);
            double m11 = m.M11;
            double m12 = m.M12;
            double m21 = m.M21;
            double m22 = m.M22;
            double offsetX = m.OffsetX;
            double offsetY = m.OffsetY;

            // This is the original matrix multiplied by a rotation through the given angle, with
            // the offsets rotated about the origin as well. The old values are copied first
            // because every new entry depends on entries that are overwritten.
            m.M11 = m11 * cos - m12 * sin;
            m.M12 = m11 * sin + m12 * cos;
            m.M21 = m21 * cos - m22 * sin;
            m.M22 = m21 * sin + m22 * cos;
            m.OffsetX = offsetX * cos - offsetY * sin;
            m.OffsetY = offsetX * sin + offsetY * cos;
            return m;
        }

        /// <summary>
        /// Evaluates an expression and returns a result based on this evaluation.
        /// </summary>
        /// <typeparam name="T">The type of value and of the returned objects.</typeparam>
        /// <param name="expression">An expression to be evaluted and whoose value 
        /// controls what the Choose function returns.</param>
        /// <param name="truePart">Value or expression that is returned if expression
        ///  evaluates to true.</param>
        /// <param name="falsePart">Value or expression that is returned if expression
        ///  evaluates to false.</param>
        /// <returns>Either <i>truePart</i>, if expression evaluates to true, or 
        /// <i>falsePart</i>, if expression evaluates to false.</returns>
        public static T Choose<T>(bool expression, T truePart, T falsePart)
        {
            return (expression == true) ? truePart : falsePart;
        }

        /// <summary>
        /// Decodes an expression and works like a SQL CASE statement
        /// </summary>
        /// <typeparam name="T">Type of comarison object.</typeparam>
        /// <typeparam name="T1">Type or returning object.</typeparam>
        /// <param name="value">An expression to be evaluted and whoose value 
        /// controls what the Decode function returns.</param>
        /// <param name="parameters">[parameter1, result1, parameter2, result2,
        /// ... parametern, resultn, default] <br />A unit to be evaluated that is in
        /// query relation with the returned result.</param>
        /// <returns>A results that corespond to a value or a default one.</returns>
        public static T1 decode<T, T1>(T value, params object[] parameters)
        {
            T probe = default(T);
            T1 result = default(T1);

            if (parameters.Length == 0)
            {
                throw new ArgumentException("Must have at least one comparison value");
            }
            // The arguments must be pairs followed by one default, so the count is always odd. An
            // even count means the default is missing.
            if ((parameters.Length % 2) == 0)
            {
                throw new ArgumentException("Decode should have both a comparison value and a result value");
            }

            // With only a default given, it is returned without any comparison.
            if (parameters.Length == 1) return (T1)parameters[0];

            // Stops before the last element, so the default is never compared. When nothing
            // matches, result keeps the default.
            result = (T1)parameters[parameters.Length - 1];
            for (int i = 0; i < parameters.Length - 1; i++)
            {
                if (i % 2 == 0)
                {
                    // The exact type must match, so a derived type or a boxed int where T is long
                    // is rejected. A null element throws NullReferenceException here.
                    if (parameters[i].GetType() != typeof(T))
                    {
                        throw new ArgumentException(
                            String.Format("Comparison value with index {1} not of type {0}",
                            parameters[i].GetType(), i)
                        );
                    }
                    if (parameters[i + 1].GetType() != typeof(T1))
                    {
                        throw new ArgumentException(
                            String.Format("Comparison value with index {1} not of type {0}",
                            parameters[i + 1].GetType(), (i + 1))
                        );
                    }

                    probe = (T)parameters[i];
                    // When the same probe value appears more than once, the last match wins,
                    // because the scan does not stop at the first hit.
                    result = probe.Equals(value) ? (T1)parameters[i + 1] : result;
                }
            }

            return result;

        }

        // Helper method for pixel manipulation
        /// <summary>
        /// Converts a pixel color to byte[] for storage into a MemoryStream
        /// </summary>
        /// <param name="imgStream">Memory storage of bitmap</param>
        /// <param name="pixelColor">Color data</param>
        /// <param name="IsGrayScale">wheter user represent the image in grey scale or not</param>
        public static void WritePixel(this MemoryStream imgStream, Color pixelColor, bool IsGrayScale)
        {
            // In grayscale mode one byte per pixel is written, taken from the alpha channel: it is
            // the soft mask ImageMaskObject builds. Otherwise three bytes in RGB order are written
            // and alpha is dropped.
            if (IsGrayScale)
            {
                imgStream.WriteByte(pixelColor.A);
                return;
            }

            imgStream.WriteByte(pixelColor.R);
            imgStream.WriteByte(pixelColor.G);
            imgStream.WriteByte(pixelColor.B);
        }

        // Another simple image manipulation helper method
        /// <summary>
        /// Converts Color data to BW data
        /// </summary>
        /// <param name="color"></param>
        /// <returns></returns>
        public static float ToBw(this Color color)
        {
            // Averages the three channels into the range 0..1. For example, R=255, G=0, B=0 gives
            // 255/765, about 0.333.
            return ((float)(color.R + color.G + color.B) / (3 * byte.MaxValue));
        }
        /// <summary>
        /// Same as GetPixel ini GDI
        /// </summary>
        /// <param name="wbm"></param>
        /// <param name="x"></param>
        /// <param name="y"></param>
        /// <returns></returns>
        public static Color getPixel(this WriteableBitmap wbm, int x, int y)
        {
            // A coordinate outside the bitmap returns transparent black instead of throwing, which
            // lets callers step past the edges.
            if (y > wbm.PixelHeight - 1 || x > wbm.PixelWidth - 1)
                return Color.FromArgb(0, 0, 0, 0);
            if (y < 0 || x < 0)
                return Color.FromArgb(0, 0, 0, 0);

            var val = wbm.Pixels[y * wbm.PixelWidth + x];
            // Pixels holds packed ARGB ints. On a little-endian machine byte 0 is blue and byte 3
            // is alpha, which is why the bytes are read in reverse order.
            var bts = BitConverter.GetBytes(val);
            return Color.FromArgb(bts[3], bts[2], bts[1], bts[0]);
        }

        /// <summary>
        /// Converts bitmap data to byte[]
        /// </summary>
        /// <param name="image"></param>
        /// <param name="IsGrayscale"></param>
        /// <returns></returns>
        public static byte[] ToPdf(this BitmapSource image, bool IsGrayscale)
        {
            byte[] retArray = null;
            var pixel = Color.FromArgb(0, 0, 0, 0);
            var image_wb = new WriteableBitmap(image);
            using (var imgStream = new MemoryStream())
            {
                // Walks rows from top to bottom and left to right within each row, which gives the
                // row-major byte layout a PDF image stream expects.
                for (var h = 0; h < image_wb.PixelHeight; h++)
                {
                    for (var w = 0; w < image_wb.PixelWidth; w++)
                    {
                        pixel = image_wb.getPixel(w, h);
                        imgStream.WritePixel(pixel, IsGrayscale);
                    }
                }
                retArray = imgStream.ToArray();
            }
            return retArray;
        }
        
        /// <summary>
        /// Clones an PdfObject
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="oSource">an object instance</param>
        /// <returns></returns>
        public static T Clone<T>(this T oSource) where T:PdfObject
        {
            T retT = default(T);
            using (MemoryStream stream = new MemoryStream())
            {
                XmlSerializer s = new XmlSerializer(typeof(T));
                s.Serialize(stream, oSource); //serialize the data passed into memory stream
                // Rewinds to the start so the deserializer reads the XML just written, not from
                // the end of the stream.
                long off = stream.Seek(0, 0);  //seek the stream to the first object
                using (StreamReader reader = new StreamReader(stream)) //Get a StreamReader for the stram
                {
                    retT = (T)s.Deserialize(reader);  //deserialize the data into Received Object
                    reader.Close();
                }
                stream.Close();
            }
            return retT;
        }

        /// <summary>
        /// Measure a string over a font.
        /// </summary>
        /// <param name="str">The string to be measured.</param>
        /// <param name="font">A font object determinated only by Family, Style and Weight.</param>
        /// <returns></returns>
        public static System.Windows.Size Measure(this string str, FontInfo font)
        {
            System.Windows.Size retSize = new Size();
            try
            {
                // This TextBlock is never added to the visual tree.
                TextBlock tb = new TextBlock();
                tb.FontFamily = font.Family;
                tb.FontSize = font.Size;
                tb.FontStyle = font.Style;
                tb.FontWeight = font.Weight;
                tb.Text = str;
                // Any exception while building the TextBlock gives a zero size instead of
                // propagating.
                retSize.Height = tb.ActualHeight;
                retSize.Width = tb.ActualWidth;
            }
            catch
            {
                retSize.Height = 0;
                retSize.Width = 0;
            }

            return retSize;
        }

        /// <summary>
        /// Reads a cache.xml file.
        /// </summary>
        /// <returns>An instance of PdfFontCache if succesfull</returns>
        public static PdfFontCache CreateCache()
        {
            return CreateCache(string.Empty);
        }

        /// <summary>
        /// Reads externally resource name.xml file.
        /// </summary>
        /// <param name="resourceName">Typically the full path to the resource.</param>
        /// <returns>An instance of PdfFontCache if succesfull.</returns>
        public static PdfFontCache CreateCache(string resourceName)
        {
            PdfFontCache ret = null;
            // An empty or null name loads the cache embedded in the assembly. Any other name is
            // opened as a file and must already exist.
            using (Stream s = string.IsNullOrEmpty(resourceName) ?
                typeof(Extensions).Assembly.GetManifestResourceStream("IxvoTran.Pdf.Silverlight." + "Cache.xml") :
                new FileStream(resourceName, FileMode.Open))
            using (StreamReader r = new StreamReader(s))
            {
                XmlSerializer ser = new XmlSerializer(typeof(PdfFontCache));
                ret = ser.Deserialize(r) as PdfFontCache;
                r.Close();
            }

            return ret;
        }

        /// <summary>
        /// Prepares string for PDF apperance.
        /// </summary>
        /// <param name="str">A string to be escaped</param>
        /// <returns>An escaped string.</returns>
        public static string EscapeString(string str)
        {
            char tstChar;
            var retChars = new StringBuilder();
            // Null and empty input are returned as they are. Otherwise '(', ')' and '\' each get a
            // backslash, as PDF literal strings require.
            if (str == null) return str;
            if (str == string.Empty) return str;

            foreach (var chr in str)
            {
                tstChar = chr;
                switch (tstChar)
                {
                    case '(':
                    case ')':
                    case '\\':
                        retChars.Append('\\').Append(tstChar);
                        break;
                    default:
                        retChars.Append(tstChar);
                        break;
                }
            }

            return retChars.ToString();
        }

        /// <summary>
        /// This method converts a serial Stream object in an array of bytes.
        /// It is a shortcut to StreamToBytes(stream, false).
        /// </summary>
        /// <param name="stream">Source Stream object.</param>
        /// <returns>An array of bytes - part or all the Stream object.</returns>
        public static byte[] StreamToBytes(this Stream stream)
        {
            if (stream == null)
            {
                throw new ArgumentNullException("stream");
            }
            return StreamToBytes(stream, false);
        }

        /// <summary>
        /// Converts a Stream object in an array of bytes.
        /// </summary>
        /// <param name="stream">Source Stream object.</param>
        /// <param name="writeWholeStream">Pass here true if you would like to write the
        /// whole length of the Stream object or false if you would like to write from the
        /// current position to the end of the Stream.</param>
        /// <returns>An array of bytes - part or all the Stream object.</returns>
        public static byte[] StreamToBytes(Stream stream, bool writeWholeStream)
        {
            if (stream == null)
            {
                throw new ArgumentNullException("stream");
            }

            long currentPosition = stream.Position;
            // When the stream is positioned past the start, only the bytes before that position
            // are read, not those after it. At position 0 the whole length is read. For example,
            // length 100 at position 40 gives 40 bytes.
            long length = (stream.Position != 0) ? stream.Position : stream.Length;
            length = (writeWholeStream) ? stream.Length : length;

            // Allocates the full length up front, so an empty stream at position 0 gives an empty
            // array.
            byte[] result = new byte[length];

            stream.Position = 0;
            // A single Read call may return fewer bytes than asked for, which would leave the tail
            // of the buffer zero. The cast to int limits the length to int range.
            stream.Read(result, 0, (int)length);
            // Puts the caller's position back, so the stream looks unchanged after the copy.
            stream.Position = currentPosition;

            return result;
        }

        internal static string FormatObjectsOfType(PdfPage page,
            string objectFormat, string wrappingFormat, PdfObjectTypeEnum objectType)
        {
            StringBuilder sbRes = new StringBuilder();
            foreach (PdfObject pdfObject in page.Objects.Values)
            {
                if (pdfObject.PdfType == objectType)
                {
                    sbRes.Append(string.Format(objectFormat, pdfObject.Name, pdfObject.ID));
                }
            }

            string res = sbRes.ToString();
            // When no objects of the given type exist, an empty string is returned rather than an
            // empty wrapper. Trailing line breaks are removed before the result is wrapped.
            if (res != String.Empty)
            {
                return string.Format(wrappingFormat, res.TrimEnd('\r', '\n'));
            }
            return res;
        }

        /// <summary>
        /// Calculates a point from polar coordinates.
        /// </summary>
        /// <param name="coordCenter">Of the polar coordinates.</param>
        /// <param name="a">Angle in the polar coordinates.</param>
        /// <param name="r">Radius in the polar coordinates.</param>
        /// <returns>An output point.</returns>
        public static System.Windows.Point PolarToCartesian(System.Windows.Point coordCenter,
            double a,
            double r)
        {
            double aRadians = Radians(a);
            return new System.Windows.Point(
                coordCenter.X + (Math.Cos(aRadians) * r),
                coordCenter.Y - (Math.Sin(aRadians) * r));
        }

        /// <summary>
        /// Converts a ordinary point to a polar coordinates.
        /// </summary>
        /// <param name="coordCenter">Of the polar coordinates.</param>
        /// <param name="point">Point in Cartesian coodrspace</param>
        /// <param name="a">Angle in the polar coordinates.</param>
        /// <param name="r">Radius in the polar coordinates.</param>
        public static void CartesianToPolar(System.Windows.Point coordCenter,
            System.Windows.Point point,
            ref double a,
            ref double r)
        {
            // When the two points coincide, the angle is undefined, so both values are set to
            // zero.
            if (coordCenter == point)
            {
                a = 0;
                r = 0;
                return;
            }

            double deltaX = point.X - coordCenter.X;
            double deltaY = point.Y - coordCenter.Y;

            r = (double)Distance(coordCenter, point);
            // Y is negated to match PolarToCartesian. Atan alone only covers -90..90, so 180 is
            // added when deltaX is negative. With deltaX equal to zero, the division gives plus or
            // minus infinity and the result is 90 or -90.
            a = Math.Atan(-deltaY / deltaX) * 180 / Math.PI;
            if (deltaX < 0)
            {
                a += 180;
            }
        }

        /// <summary>
        /// Convert degrees to radians.
        /// </summary>
        /// <param name="degrees">Degrees that will be computed.</param>
        /// <returns>Radians.</returns>
        public static double Radians(double degrees)
        {
            return degrees / 180 * Math.PI;
        }

        /// <summary>
        /// Gets the distance between two points.
        /// </summary>
        /// <param name="pt1"></param>
        /// <param name="pt2"></param>
        /// <returns></returns>
        public static double Distance(
            this System.Windows.Point pt1, System.Windows.Point pt2)
        {
            double A = Math.Pow(pt2.X - pt1.X, 2);
            double B = Math.Pow(pt2.Y - pt1.Y, 2);
            return Math.Sqrt(A + B);
        }
        
        /// <summary>
        /// Extension method to transform an array of points with a matrix
        /// </summary>
        /// <param name="mtx">base matrix</param>
        /// <param name="pts">list of points </param>
        /// <returns>transformed points</returns>
        public static System.Windows.Point[] TransformPts(
            this System.Windows.Media.Matrix mtx,
            System.Windows.Point[] pts)
        {
            List<System.Windows.Point> result = new List<System.Windows.Point>();
            foreach (var item in pts)
            {
                result.Add(mtx.Transform(item));
            }
            return result.ToArray();
        }

        /// <summary>
        /// Extension method to determinate a thickness coresponds to the same
        /// value in ot's all four directions
        /// </summary>
        /// <param name="thickness">current thickness</param>
        /// <returns>true if thickressse is regular</returns>
        public static bool IsRegular(this System.Windows.Thickness thickness)
        {
            return ((thickness.Left == thickness.Right) &&
                (thickness.Right == thickness.Top) &&
                (thickness.Top == thickness.Bottom));
        }

        /// <summary>
        /// Converts points to correct PDF representation
        /// </summary>
        /// <param name="points"></param>
        /// <returns></returns>
        public static string ToPdf(this System.Windows.Point[] points)
        {
            StringBuilder result = new StringBuilder();
            try
            {
                if (points == null)
                {
                    throw new NullReferenceException("points");
                }
                else if (points.Length < 2)
                {
                    throw new ArgumentOutOfRangeException("Not enought points");
                }

                for (int i = 0; i < points.Length; i++)
                {
                    // The first point is written together with the second, which is why at least
                    // two points are required. The loop still emits a line to every point from
                    // index 1, so the second point is also reached through the line-to format.
                    if (i == 0)
                    {
                        result.Append(string.Format(PdfDocument.formatter, PdfDocument.MTOLine,
                            points[i].X,
                            points[i].Y,
                            points[i + 1].X,
                            points[i + 1].Y));
                    }
                    else
                    {
                        result.Append(string.Format(PdfDocument.formatter, PdfDocument.MLTOLine,
                        points[i].X,
                        points[i].Y));
                    }
                }
            }
            catch (Exception e)
            {
                throw e;
            }

            return result.ToString();
         }

        /// <summary>
        /// Converts rectangle to correct PDF representation
        /// </summary>
        /// <param name="points"></param>
        /// <param name="thickness"></param>
        /// <returns></returns>
        public static string ToPdf(this System.Windows.Point[] points, System.Windows.Thickness thickness)
        {
            string ret = string.Empty;
            try
            {
                if (points == null)
                {
                    throw new NullReferenceException("points");
                }

                // Expects a closed outline of five vertices, where the last repeats the first.
                // Each side carries its own width: top, top, right, bottom and left.
                if (points.Length != 5)
                {
                    throw new ArgumentOutOfRangeException("Missing vertices");
                }

                ret = string.Format(PdfDocument.formatter, PdfDocument.rectTpl,  
                    thickness.Top,
                    points[0].X,
                    points[0].Y,
                    points[1].X,
                    points[1].Y,
                    thickness.Top,
                    points[1].X,
                    points[1].Y,
                    thickness.Right,
                    points[2].X,
                    points[2].Y,
                    thickness.Bottom,
                    points[3].X,
                    points[3].Y,
                    thickness.Left,
                    points[4].X,
                    points[4].Y
                    
                    );
            }
            catch (Exception e)
            {
                throw e;
            }

            return ret; 
        }
    
        /// <summary>
        /// Provides correct Pdf output for Appearance Stream
        /// </summary>
        /// <param name="content"></param>
        /// <returns></returns>
        public static byte[] ToPdf(this byte[] content)
        {
            return ComposeBytes(string.Format(PdfDocument.formatter, PdfDocument.AppStreamHeader,content),
                                content,
                                string.Format(PdfDocument.formatter, PdfDocument.AppStreamTail, content)
                                );
        }

        /// <summary>
        /// Escapes a given string
        /// </summary>
        /// <param name="s">Any string</param>
        /// <returns>Parentheses are escaped</returns>
        public static string ToPdf(this string s)
        {
            // The characters are '\', carriage return, space, '(' and ')'. Each one is replaced by
            // a backslash followed by its three-digit octal code.
            byte[] symbols = {0x5C, 0x0D, 0x20, 0x28, 0x29};

            var result = s;
            for (int i = 0; i < symbols.Length; i++)
            {
                result = result.Replace(Encoding.UTF8.GetString(new byte[]{symbols[i]},0,1),
                    "\\" + Convert.ToString(symbols[i], 8).PadLeft(3, '0')
                    );
            }
            return result;
        }

        /// <summary>
        /// Converts a matrix to stream PDF representation
        /// </summary>
        /// <param name="mtx"></param>
        /// <returns></returns>
        public static string ToPdf(this System.Windows.Media.Matrix mtx,
            IFormatProvider format)
        {
            // The identity matrix is written without going through the formatter.
            if (mtx.IsIdentity) return "1 0 0 1 0 0";

            return string.Format(
                format,  //pass the number formatter
                "{0} {1} {2} {3} {4} {5}",
                new object[] { mtx.M11, mtx.M12, mtx.M21, mtx.M22, mtx.OffsetX, mtx.OffsetY });
        }

        /// <summary>
        /// Converts colors to correct PDF representation
        /// </summary>
        /// <param name="color"></param>
        /// <param name="IsStroking"></param>
        /// <returns></returns>
        public static string ToPdf(this System.Windows.Media.Color color, bool IsStroking)
        {
            // Each channel is scaled to 0..1. For example, 128 gives about 0.502. Lowercase "rg"
            // sets the fill colour and uppercase "RG" sets the stroke colour, and alpha is
            // ignored.
            return string.Format(
                PdfDocument.formatter.NumberFi,
                "{0} {1} {2} {3}",
                new object[] { color.R / 255f, color.G / 255f, color.B / 255f,
                 (IsStroking == false) ? "rg" : "RG"});
        }

        /// <summary>
        /// Converts colors to appropriate bytes
        /// </summary>
        /// <param name="colors">Only colors without Alpha Channels</param>
        /// <returns></returns>
        public static byte[] toBytes(this System.Windows.Media.Color[] colors)
        {
            List<byte> retVal = new List<byte>();
            if (colors != null)
            {
                for (int i = 0; i < colors.Length; i++)
                {
                    retVal.Add(colors[i].R);
                    retVal.Add(colors[i].G);
                    retVal.Add(colors[i].B);
                }
            }

            return retVal.ToArray();
        }

        /// <summary>
        /// Convert string data to appropriate bytes
        /// </summary>
        /// <param name="s">Any string</param>
        /// <returns></returns>
        public static byte[] toBytes(this string s)
        {
            byte[] result = new byte[s.Length];
            for (int i = 0; i   < s.Length ; i++)
            {
                // Maps one char to one byte. Anything outside ASCII becomes '?', so the byte count
                // always equals the string length.
                if(((char)s[i]) <= 127)
                {
                    result[i] = (byte)s[i];
                }
                else
                {
                    result[i] = 63;  //'?'
                }
            }

            return result;
        }

        /// <summary>
        /// Converts a brush to sround Color representation
        /// </summary>
        /// <param name="brush">Any class deriving from Brush class</param>
        /// <returns>Underlying color</returns>
        public static System.Windows.Media.Color ToColor(this System.Windows.Media.Brush brush)
        {
            Color retVal = Color.FromArgb(0, 0, 0, 0);

            if (brush == null) return retVal;

            if (brush is SolidColorBrush)
            {
                retVal = (brush as SolidColorBrush).Color;
            }
            else if (brush is LinearGradientBrush)
            {
                // A gradient is reduced to its first stop. A gradient with no stops throws here.
                retVal = (brush as LinearGradientBrush).GradientStops[0].Color;
            }
            else
            {
                // Brush types other than solid and linear gradient are rejected rather than
                // approximated.
                throw new ArgumentException("Unknown Brush Type");
            }
            return retVal;
        }

        /// <summary>
        /// A method to determine whether the object is a number or not
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public static bool IsNumber(object value)
        {
            // Every primitive except char and bool counts as a number, including IntPtr. Decimal
            // is not primitive, so it is checked separately. A null value throws.
            if (value.GetType().IsPrimitive)
            {
                return value.GetType() != typeof(char) && value.GetType() != typeof(bool);
            }

            return value is decimal;
        }

        /// <summary>
        /// Converts bytes to PDF-aware bytes for proper Stream behavoir
        /// </summary>
        /// <param name="bytes"></param>
        /// <returns></returns>
        public static byte[] Unescape(this byte[] bytes)
        {
            List<int> escapePositions = new List<int>();
            Stack<int> parentheses = new Stack<int>();
            byte chr;

            for (int i = 0; i < bytes.Length; i++)
            {
                chr = bytes[i];
                switch (chr)
                {
                    case 0x0D:
                        escapePositions.Add(i);
                        // The carriage return byte is overwritten in the caller's array and gets a
                        // backslash in front of it, so the output holds the two characters
                        // backslash and 'r'.
                        bytes[i] = 0x72;
                        break;
                    case (byte)'(':
                        parentheses.Push(i);
                        break;
                    case (byte)')':
                        // A ')' that closes an earlier '(' is balanced and stays as it is. Only a
                        // ')' with nothing open before it is escaped.
                        if (parentheses.Count > 0)
                        {
                            int pos = parentheses.Pop();
                        }
                        else
                        {
                            escapePositions.Add(i);
                        }
                        break;
                    case 0x5C:
                        escapePositions.Add(i);
                        break;
                    default:
                        break;
                }
            }

            // Every '(' still on the stack had no matching ')', so it gets a backslash as well.
            // Matched pairs are left unescaped.
            if (parentheses.Count > 0)
            {
                escapePositions.AddRange(parentheses.ToArray());
            }

            if (escapePositions.Count > 0)
            {
                // Positions come from three sources (carriage returns and backslashes in scan
                // order, unmatched ')' in scan order, unmatched '(' from the stack in reverse
                // order), so they must be sorted before the shifted inserts.
                escapePositions.Sort();
                List<byte> bytesListed = new List<byte>(bytes.Length + escapePositions.Count);
                bytesListed.AddRange(bytes);

                //shift to the right
                for (int i = 0; i < escapePositions.Count; i++)
                {
                    // Each earlier insertion shifts later positions right by one, so the i-th
                    // sorted position moves by i. Example: positions 2 and 5 become inserts at 2
                    // and 6.
                    int shiftIndex = escapePositions[i] + i;
                    bytesListed.Insert(shiftIndex, 0x5C);
                }
                return bytesListed.ToArray();
            }

            return bytes;
        }

        /// <summary>
        /// Returns an byte array composition from all given elements
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public static byte[] ComposeBytes(params object[] data)
        {
            List<byte> result = new List<byte>();
            foreach (var item in data)
            {
                // Strings are narrowed through toBytes, byte arrays are copied as they are, and
                // single bytes are appended. Items of any other type, and nulls, are skipped
                // without an error.
                if (item is string)
                {
                    result.AddRange((item as string).toBytes());
                }
                if(item is byte[])
                {
                    result.AddRange((item as byte[]));
                }
                if(item is byte)
                {
                    result.Add((byte)item);
                }
            }

            return result.ToArray();
        }
    }
}
