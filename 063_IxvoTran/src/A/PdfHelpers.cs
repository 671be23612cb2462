/*
 * Static helpers that turn GDI and GDI+ objects into the bytes and strings used when writing PDF
 * data: raw TrueType font data and per-font width tables read through P/Invoke, unit and DPI
 * conversion, text encoding and escaping, GraphicsPath builders, colour, brush, gradient, hatch
 * and dash descriptions, packed pixel, alpha and mask bytes for images, and zlib compression. Most
 * methods stand alone and keep no state. The shared state is the charset-to-code-page table read
 * by DetectEncoding, and a per-thread font-record cache that LoadFontRecords fills from the XML
 * written by SaveFontRecords. Several methods read settings from GUQ, so their results depend on
 * it, and the pixel readers are reached through GetPixelBytes, which picks one per pixel format.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Drawing.Text;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Runtime.InteropServices;
using System.Security;
using System.Security.Permissions;
using System.Text;
using System.Xml;
using IxvoTran.Drawing;
using IxvoTran.Geometry.Geometry2D;
using IxvoTran.Pdf;

namespace A
{
   internal class PdfHelpers
   {
      private const uint GdiError = 0xFFFFFFFF;   // error value returned by GetFontData
      private const int LogPixelsX = 88;
      /// <summary>
      /// Bit values meant to be ORed together; for example FixedPitch | Serif gives 3, and adding
      /// Symbolic gives 7.
      /// </summary>
      public const byte FontFlagFixedPitch = 1;
      public const byte FontFlagSerif = 2;
      public const byte FontFlagScript = 8;
      public const byte FontFlagSymbolic = 4;
      public const uint GlyphFormatBitmap = 1;
      /// <summary>
      /// Filled once in the static constructor and only read afterwards, by DetectEncoding. It
      /// looks up Font.GdiCharSet here to prefer a detected encoding with the mapped code page.
      /// </summary>
      public static readonly Dictionary<int, int> CharSetCodePages;   // GDI charset -> code page
      /// <summary>
      /// Marked ThreadStatic, so each thread sees its own copy, which starts as null. A thread must
      /// call LoadFontRecords itself before its copy holds records.
      /// </summary>
      [ThreadStatic]
      public static FontRecords FontRecordsCache;
      #region Native stuff
      // Get Screen resolution
      [DllImport( "gdi32.dll", EntryPoint = "GetDeviceCaps", CallingConvention = CallingConvention.StdCall, ExactSpelling = true, SetLastError = true )]
      public static extern int GetDeviceCaps( IntPtr hdc, int index );
      [DllImport( "User32.DLL", EntryPoint = "GetActiveWindow", CallingConvention = CallingConvention.StdCall, ExactSpelling = true, SetLastError = true )]
      public static extern IntPtr GetActiveWindow();
      [DllImport( "Gdi32.dll", EntryPoint = "GetTextMetrics", CallingConvention = CallingConvention.StdCall, SetLastError = true, CharSet = CharSet.Auto, ExactSpelling = true )]
      static extern bool GetTextMetrics( IntPtr hdc, out TextMetric metrics );
      // Get/Release hDC
      [DllImport( "User32.DLL", EntryPoint = "GetDC", CallingConvention = CallingConvention.StdCall, ExactSpelling = true, SetLastError = true )]
      public static extern IntPtr GetDC( IntPtr hWnd );
      [DllImport( "user32.dll", EntryPoint = "ReleaseDC", ExactSpelling = true, CallingConvention = CallingConvention.StdCall, SetLastError = true )]
      internal static extern int ReleaseDC( IntPtr hWnd, IntPtr hdc );
      // Get TTF
      [DllImport( "gdi32.dll", EntryPoint = "GetOutlineTextMetrics" )]
      internal static extern int GetOutlineTextMetrics( System.IntPtr hdc, int size, ref OutlineTextMetric metrics );
      // Select object in dc
      [DllImport( "gdi32.dll", EntryPoint = "SelectObject" )]
      internal static extern IntPtr SelectObject( System.IntPtr hdc, IntPtr obj );
      //Delete object
      [DllImport( "gdi32.dll", EntryPoint = "DeleteObject" )]
      internal static extern int DeleteObject( IntPtr obj );
      // Get TrueType char widths
      [DllImport( "gdi32.dll", EntryPoint = "GetCharABCWidthsFloat", SetLastError = true, CharSet = CharSet.Auto )]
      internal static extern bool GetCharABCWidthsFloat( IntPtr hdc, uint firstChar, uint lastChar, [Out] AbcFloat[] widths );
      // Another glyph char widths
      [DllImport( "gdi32.dll", EntryPoint = "GetCharABCWidths", SetLastError = true, CharSet = CharSet.Auto )]
      internal static extern bool GetCharABCWidths( IntPtr hdc, uint firstChar, uint lastChar, [Out] AbcWidth[] widths );
      // Another GetCharwidth
      [DllImport( "gdi32.dll", EntryPoint = "GetCharWidth32" )]
      internal static extern bool GetCharWidth32( IntPtr hdc, int firstChar, int lastChar, int[] widths );
      // Get glyph indexes
      [DllImport( "gdi32.dll", EntryPoint = "GetGlyphIndicesW" )]
      internal static extern uint GetGlyphIndices( [In] IntPtr hdc, [In, MarshalAs( UnmanagedType.LPTStr )] string text, int count, [Out] ushort[] indices, uint flags );
      [DllImport( "gdi32.dll", EntryPoint = "GetCharWidthI" )]
      internal static extern bool GetCharWidthI( IntPtr hdc, uint firstGlyph, uint count, ushort[] glyphs, [Out] int[] widths );
      // Get Unicode ranges in font
      [DllImport( "gdi32.dll", EntryPoint = "GetFontUnicodeRanges" )]
      internal static extern int GetFontUnicodeRanges( IntPtr hdc, IntPtr glyphSet );
      // Get TTF binary data
      [DllImport( "gdi32.dll", EntryPoint = "GetFontData", SetLastError = true )]
      static extern uint GetFontData( IntPtr hdc, uint table, uint offset, [Out] byte[] buffer, uint length );
      // Copy memory stuff
      [DllImport( "kernel32.dll", EntryPoint = "RtlMoveMemory" )]
      static extern void CopyMemory( out WcRange[] destination, IntPtr source, int length );
      // Get glyph outline
      [DllImport( "gdi32.dll", EntryPoint = "GetGlyphOutline" )]
      public static extern uint GetGlyphOutline( IntPtr hdc, uint ch, uint format, out GlyphMetrics metrics, uint bufferSize, IntPtr buffer, ref Mat2 transform );
      #endregion
      /// <summary>
      /// Runs once, before first use of the class. The null assignment to the thread-static cache
      /// touches only the thread that triggers it, which changes nothing because null is the
      /// default on every thread.
      /// </summary>
      static PdfHelpers()
      {
         CharSetCodePages = new Dictionary<int, int>();
         FontRecordsCache = null;
         // Four charset keys, each mapped to a single code page; DetectEncoding's switch accepts
         // each of these code pages, one per group.
         CharSetCodePages.Add( 136, 950 );
         CharSetCodePages.Add( 128, 932 );
         CharSetCodePages.Add( 129, 949 );
         CharSetCodePages.Add( 134, 936 );
      }
      #region helpers
      /// <summary>
      /// Selects the font into a device context and asks GDI for the whole font file. Returns null
      /// when GDI reports a size of 0 or the error value, or when the second read returns a
      /// different byte count.
      /// </summary>
      public static byte[] GetFontData( Font font )
      {
         IntPtr hdc = IntPtr.Zero;
         IntPtr hfont = IntPtr.Zero;
         IntPtr hother = IntPtr.Zero;
         // The 1x1 bitmap only provides a Graphics and an HDC for the GDI font queries; nothing is
         // drawn on it.
         using ( Bitmap bmp = new Bitmap( 1, 1 ) )
         using ( Graphics g = Graphics.FromImage( bmp ) )
         {
            try
            {
               hdc = g.GetHdc();
               hfont = font.ToHfont();
               hother = SelectObject( hdc, hfont );

               // Table 0 with offset 0 requests the whole font file rather than one table; a null
               // buffer of length 0 makes GDI return only the size needed.
               uint fontDataLength = GetFontData( hdc, 0, 0, null, 0 );
               // uint.MaxValue is the same 0xFFFFFFFF value held by GdiError.
               if ( fontDataLength == 0 || fontDataLength == uint.MaxValue )
                  return null;
               byte[] fontData = new byte[ fontDataLength ];
               if ( GetFontData( hdc, 0, 0, fontData, fontDataLength ) != fontDataLength )
                  return null;

               return fontData;
            }
            finally
            {
               // Cleanup order matters: the old object is selected back first, so the font is no
               // longer in the DC when DeleteObject runs, and the HDC is released last. If GetHdc
               // itself failed, hdc is still zero and nothing is released.
               if ( hdc != IntPtr.Zero )
               {
                  if ( hother != IntPtr.Zero )
                     SelectObject( hdc, hother );
                  if ( hfont != IntPtr.Zero )
                  {
                     var res = DeleteObject( hfont );
                  }

                  g.ReleaseHdc( hdc );
               }
            }
         }
      }

      // graphics unit + device resolution conversion
      public static double ConvertUnits( double value, GraphicsUnit fromUnit, GraphicsUnit toUnit, GraphicsUnit worldUnit )
      {
         // Takes the DPI from GetDpi, so Pixel conversions follow the same choice between screen
         // DPI and 96.
         return ConvertUnits( value, fromUnit, toUnit, worldUnit, GetDpi() );
      }

      /// <summary>
      /// Converts through inches: fromUnit to inches, then inches to toUnit, using 75 per inch for
      /// Display, 300 for Document, 25.4 for Millimeter, 72 for Point and dpi for Pixel. Example:
      /// 36 points to Pixel at 96 dpi is 0.5 inch, then 48 pixels.
      /// </summary>
      public static double ConvertUnits( double value, GraphicsUnit fromUnit, GraphicsUnit toUnit, GraphicsUnit worldUnit, float dpi )
      {
         double result = 0;
         double inches = 0;

         try
         {
            // World is replaced by worldUnit on both sides before the comparison, so converting
            // from World to worldUnit counts as the same unit and returns value unchanged.
            fromUnit = ( fromUnit == GraphicsUnit.World ) ? worldUnit : fromUnit;
            toUnit = ( toUnit == GraphicsUnit.World ) ? worldUnit : toUnit;

            // A unit matched by neither switch leaves inches or result at 0, so the method returns
            // 0 rather than throwing. This includes World when worldUnit is also World and the
            // other side differs.
            if ( toUnit != fromUnit )
            {
               switch ( fromUnit )
               {
                  case GraphicsUnit.Display: inches = value / 75.0; break;
                  case GraphicsUnit.Document: inches = value / 300.0; break;
                  case GraphicsUnit.Inch: inches = value; break;
                  case GraphicsUnit.Millimeter: inches = value / 25.4; break;
                  case GraphicsUnit.Pixel: inches = value / dpi; break;
                  case GraphicsUnit.Point: inches = value / 72.0; break;
               }

               switch ( toUnit )
               {
                  case GraphicsUnit.Display: result = inches * 75.0; break;
                  case GraphicsUnit.Document: result = inches * 300.0; break;
                  case GraphicsUnit.Inch: result = inches; break;
                  case GraphicsUnit.Millimeter: result = inches * 25.4; break;
                  case GraphicsUnit.Pixel: result = inches * dpi; break;
                  case GraphicsUnit.Point: result = inches * 72.0; break;
               }
            }
            else
               result = value;
         }
         catch ( Exception e )
         {
            // Exceptions are only traced, and the method still returns the current result, which
            // is 0 unless the assignment finished.
            System.Diagnostics.Trace.WriteLine( e.Message );
         }
         return result;
      }

      /// <summary>
      /// Scale factor for one unit, reading World as Pixel and using the current DPI for Pixel;
      /// equal units return 1 at once without a DPI lookup. Example: Inch to Point gives 72, and
      /// Point to Pixel at 96 dpi gives about 1.333.
      /// </summary>
      public static float GetUnitScale( GraphicsUnit fromUnit, GraphicsUnit toUnit )
      {
         if ( fromUnit != toUnit )
            return ( float ) ConvertUnits( 1, fromUnit, toUnit, GraphicsUnit.Pixel, GetDpi() );
         else
            return 1;
      }

      [System.Security.SecuritySafeCritical]
      public static float GetDpi()
      {
         // The DPI source depends on GUQ.QN: when it is false, the screen DPI of the active window
         // is queried; otherwise the fixed 96 is returned.
         if ( GUQ.QN == false )
            return GetScreenDpi();
         else
            return GetDefaultDpi();
      }

      // default resolution 96
      public static float GetDefaultDpi()
      {
         return 96;
      }

      /// <summary>
      /// Reads LOGPIXELSX, the horizontal logical DPI, from the DC of the active window and
      /// releases that DC at once; vertical DPI is not consulted. When GetActiveWindow returns
      /// zero, GetDC(0) gives the screen DC, which is released the same way.
      /// </summary>
      public static float GetScreenDpi()
      {
         IntPtr hWnd = IntPtr.Zero;
         IntPtr hdc = IntPtr.Zero;

         hWnd = PdfHelpers.GetActiveWindow();
         hdc = PdfHelpers.GetDC( hWnd );
         float retVal = PdfHelpers.GetDeviceCaps( hdc, LogPixelsX );
         int status = PdfHelpers.ReleaseDC( hWnd, hdc );
         return retVal;
      }

      /// <summary>
      /// Delegates with wholeStream false, so the result depends on the stream position as
      /// described on the two-argument overload.
      /// </summary>
      public static byte[] ReadStreamBytes( Stream stream )
      {
         if ( stream == null )
            throw new ArgumentNullException( A.EOQ.K(7882) );

         return ReadStreamBytes( stream, false );
      }

      /// <summary>
      /// Reads from offset 0 and restores the original position afterwards. The length read is the
      /// current position when that is non-zero, otherwise the whole stream; wholeStream forces the
      /// whole length. Example: a 100-byte stream at position 40 yields its first 40 bytes, or all
      /// 100 with wholeStream. At position 0 it yields all 100 either way. The stream must allow
      /// seeking, since Position is set.
      /// </summary>
      public static byte[] ReadStreamBytes( Stream stream, bool wholeStream )
      {
         if ( stream == null )
            throw new ArgumentNullException( A.EOQ.K(7882) );

         long _oldPosition = stream.Position;

         long _bufferLength = ( stream.Position != 0 ) ? stream.Position : stream.Length;
         _bufferLength = ( wholeStream ) ? stream.Length : _bufferLength;
         byte[] data = new byte[ _bufferLength ];

         stream.Position = 0;
         int _numBytesToRead = ( int ) _bufferLength;
         _ = stream.Read( data, 0, _numBytesToRead );
         stream.Position = _oldPosition;

         return data;
      }

      /// <summary>
      /// Decodes the bytes chosen by ReadStreamBytes(stream), so a stream positioned past 0 gives
      /// only the text before that position.
      /// </summary>
      public static string ReadStreamString( Stream stream, Encoding encoding )
      {
         if ( stream == null )
            throw new ArgumentNullException( A.EOQ.K(7882) );

         return new String( encoding.GetChars( ReadStreamBytes( stream ) ) );
      }

      /// <summary>
      /// True for every primitive type except char: the integer and floating types, and also bool,
      /// IntPtr and UIntPtr, which the runtime marks as primitive too. decimal and string are not
      /// primitive and give false; a null value throws NullReferenceException from GetType.
      /// </summary>
      public static bool IsNumeric( object value )
      {
         if ( value.GetType().IsPrimitive == true )
            return value.GetType() != typeof( char );
         else
            return false;
      }

      /// <summary>
      /// UTF-8 uses exactly one byte per char only when every char is below U+0080, so any other
      /// char makes the counts differ. Example: abc gives 3 bytes for 3 chars and false, while é
      /// gives 2 bytes for 1 char and true.
      /// </summary>
      public static bool IsUnicode( string text )
      {
         if ( text == null )
            throw new ArgumentNullException( A.EOQ.K(17225) );

         return !( Encoding.UTF8.GetByteCount( text ) == text.Length );
      }

      public static byte[] GetUnicodeBytes( string text )
      {
         return GetUnicodeBytes( text, true );
      }

      /// <summary>
      /// Encodes as UTF-16 big-endian into one array sized in advance and, when addPreamble is set,
      /// puts the FE FF byte-order mark in front. Example: A gives FE FF 00 41, or 00 41 without
      /// the preamble.
      /// </summary>
      public static byte[] GetUnicodeBytes( string text, bool addPreamble )
      {
         if ( text == null )
            throw new ArgumentNullException( A.EOQ.K(17320) );

         int _dataLen = Encoding.BigEndianUnicode.GetByteCount( text );
         byte[] _encodingPreambule = null;
         int _preambuleLength = 0;

         // The preamble length is also the write offset used below, so it must be set before the
         // array is sized; it stays 0 when no preamble is wanted.
         if ( addPreamble == true ) // add preambule
         {
            _encodingPreambule = Encoding.BigEndianUnicode.GetPreamble();
            _preambuleLength = _encodingPreambule.Length;
            _dataLen += _preambuleLength;
         }

         byte[] _result = new byte[ _dataLen ];

         if ( addPreamble == true )
            _encodingPreambule.CopyTo( _result, 0 );
         _ = Encoding.BigEndianUnicode.GetBytes( text, 0, text.Length, _result, _preambuleLength );

         return _result;
      }

      /// <summary>
      /// Pure ASCII text becomes one byte per char; anything else becomes UTF-16BE with the
      /// byte-order mark in front. Example: Hi gives 2 bytes, and Hé gives 6 (FE FF 00 48 00 E9).
      /// </summary>
      public static byte[] GetTextBytes( string text )
      {
         if ( text == null )
            throw new ArgumentNullException( A.EOQ.K(17425) );

         if ( IsUnicode( text ) == false )
            return Encoding.ASCII.GetBytes( text );
         else
            return GetUnicodeBytes( text );
      }

      /// <summary>
      /// Concatenates the parts in order: strings go through GetTextBytes, byte arrays are appended
      /// as they are, and single bytes are added. Elements of any other type, and null elements,
      /// are skipped without error. ArrayList boxes every byte, and ToArray(typeof(byte)) unboxes
      /// them into the result.
      /// </summary>
      public static byte[] ConcatBytes( object[] parts )
      {
         ArrayList _bytes = new ArrayList();

         if ( null == parts )
            throw new ArgumentNullException( A.EOQ.K(17516) );

         foreach ( object _arg in parts )
         {
            if ( _arg is string )
               _bytes.AddRange( GetTextBytes( _arg as string ) );
            if ( _arg is byte[] )
               _bytes.AddRange( _arg as byte[] );
            if ( _arg is byte )
               _ = _bytes.Add( ( byte ) _arg );
         }

         return _bytes.ToArray( typeof( byte ) ) as byte[];
      }

      /// <summary>
      /// Each entry in resources.QN whose RV equals objectType is formatted with itemFormat, with
      /// {0} as its Name and {1} as its ID, and appended. When at least one entry matched, trailing
      /// CR and LF are trimmed from the joined text and the result goes into listFormat as {0}.
      /// Otherwise an empty string is returned.
      /// </summary>
      public static string FormatResources( PdfPage resources, string itemFormat, string listFormat, PdfObjectTypeEnum objectType )
      {
         string _content = "";

         foreach ( MYQ entry in resources.QN )
         {
            if ( entry.RV == objectType )
               _content += string.Format( itemFormat, entry.Name, entry.ID );
         }

         if ( _content != "" )
            _content = string.Format( listFormat, _content.TrimEnd( new char[] { '\r', '\n' } ) );

         return _content;
      }
      #endregion
      /// <summary>
      /// Returns data enclosed between two text parts. Each part is formatted with GUQ.GV as the
      /// format provider and data as the argument, then turned into bytes by ConcatBytes, as ASCII
      /// unless the formatted text holds non-ASCII chars.
      /// </summary>
      public static byte[] WrapStream( byte[] data )
      {
         return ConcatBytes( new object[] {
                              string.Format(GUQ.GV, A.EOQ.K(8317), data),
                              data,
                              string.Format(GUQ.GV, A.EOQ.K(8330), data)
                            } );
      }

      #region GDI+ stuff for 2D geometry and helpers
      /// <summary>
      /// Looks only at the type byte of the last point: the CloseSubpath flag there means the final
      /// figure is closed, whatever the earlier figures are. A path with no points makes the index
      /// -1 and throws.
      /// </summary>
      public static bool IsPathClosed( GraphicsPath path )
      {
         return ( path.PathTypes[ path.PathTypes.Length - 1 ] & ( byte ) PathPointType.CloseSubpath ) != 0;
      }

      /// <summary>
      /// AddRectangle adds the corners clockwise from the top-left, so the result holds four
      /// points: top-left, top-right, bottom-right, bottom-left. The path is disposed in finally,
      /// and the returned array is a clone that outlives it.
      /// </summary>
      public static PointF[] GetRectanglePoints( RectangleF rect )
      {
         PointF[] result = null;
         GraphicsPath rectPath = new GraphicsPath();
         try
         {
            rectPath.AddRectangle( rect );
            result = rectPath.PathPoints.Clone() as PointF[];
         }
         finally
         {
            if ( rectPath != null )
               rectPath.Dispose();
         }
         return result;
      }

      /// <summary>
      /// Each Create method returns a new GraphicsPath that the caller owns and must dispose.
      /// </summary>
      public static GraphicsPath CreateCurve( PointF[] points )
      {
         GraphicsPath path = new GraphicsPath();
         path.AddCurve( points );
         return path;
      }

      public static GraphicsPath CreateCurve( Point[] points )
      {
         GraphicsPath path = new GraphicsPath();
         path.AddCurve( points );
         return path;
      }

      public static GraphicsPath CreateClosedCurve( Point[] points )
      {
         GraphicsPath path = new GraphicsPath();
         path.AddClosedCurve( points );
         return path;
      }

      public static GraphicsPath CreateClosedCurve( PointF[] points )
      {
         GraphicsPath path = new GraphicsPath();
         path.AddClosedCurve( points );
         return path;
      }

      public static GraphicsPath CreateBeziers( Point[] points )
      {
         GraphicsPath path = new GraphicsPath();
         path.AddBeziers( points );
         return path;
      }

      public static GraphicsPath CreateBeziers( PointF[] points )
      {
         GraphicsPath path = new GraphicsPath();
         path.AddBeziers( points );
         return path;
      }

      public static GraphicsPath CreateBezier( float x1, float y1, float x2, float y2, float x3, float y3, float x4, float y4 )
      {
         GraphicsPath path = new GraphicsPath();
         path.AddBezier( x1, y1, x2, y2, x3, y3, x4, y4 );
         return path;
      }

      public static GraphicsPath CreateBezier( Point pt1, Point pt2, Point pt3, Point pt4 )
      {
         GraphicsPath path = new GraphicsPath();
         path.AddBezier( pt1, pt2, pt3, pt4 );
         return path;
      }

      public static GraphicsPath CreateBezier( PointF pt1, PointF pt2, PointF pt3, PointF pt4 )
      {
         GraphicsPath path = new GraphicsPath();
         path.AddBezier( pt1, pt2, pt3, pt4 );
         return path;
      }

      public static GraphicsPath CreateArc( int x, int y, int width, int height, float startAngle, float sweepAngle )
      {
         GraphicsPath path = new GraphicsPath();
         path.AddArc( x, y, width, height, startAngle, sweepAngle );
         return path;
      }

      public static GraphicsPath CreateArc( float x, float y, float width, float height, float startAngle, float sweepAngle )
      {
         GraphicsPath path = new GraphicsPath();
         path.AddArc( x, y, width, height, startAngle, sweepAngle );
         return path;
      }

      public static GraphicsPath CreateArc( Rectangle rect, float startAngle, float sweepAngle )
      {
         GraphicsPath path = new GraphicsPath();
         path.AddArc( rect, startAngle, sweepAngle );
         return path;
      }

      public static GraphicsPath CreateArc( RectangleF rect, float startAngle, float sweepAngle )
      {
         GraphicsPath path = new GraphicsPath();
         path.AddArc( rect, startAngle, sweepAngle );
         return path;
      }

      /// <summary>
      /// The rectangle is truncated to integers before the pie is added, so fractions are dropped:
      /// (1.7, 2.9, 10.5, 4.2) becomes (1, 2, 10, 4). The overload that takes separate float values
      /// keeps fractions.
      /// </summary>
      public static GraphicsPath CreatePie( RectangleF rect, float startAngle, float sweepAngle )
      {
         GraphicsPath path = new GraphicsPath();
         path.AddPie( new Rectangle( ( int ) rect.X, ( int ) rect.Y, ( int ) rect.Width, ( int ) rect.Height ), startAngle, sweepAngle );
         return path;
      }

      public static GraphicsPath CreatePie( Rectangle rect, float startAngle, float sweepAngle )
      {
         GraphicsPath path = new GraphicsPath();
         path.AddPie( rect, startAngle, sweepAngle );
         return path;
      }

      public static GraphicsPath CreatePie( float x, float y, float width, float height, float startAngle, float sweepAngle )
      {
         GraphicsPath path = new GraphicsPath();
         path.AddPie( x, y, width, height, startAngle, sweepAngle );
         return path;
      }

      public static GraphicsPath CreatePie( int x, int y, int width, int height, float startAngle, float sweepAngle )
      {
         GraphicsPath path = new GraphicsPath();
         path.AddPie( x, y, width, height, startAngle, sweepAngle );
         return path;
      }

      public static GraphicsPath CreateEllipse( int x, int y, int width, int height )
      {
         return CreateEllipse( ( float ) x, ( float ) y, ( float ) width, ( float ) height );
      }

      public static GraphicsPath CreateEllipse( float x, float y, float width, float height )
      {
         GraphicsPath path = new GraphicsPath();
         path.AddEllipse( x, y, width, height );
         return path;
      }

      public static GraphicsPath CreateEllipse( Rectangle rect )
      {
         GraphicsPath path = new GraphicsPath();
         path.AddEllipse( rect );
         return path;
      }

      public static GraphicsPath CreateEllipse( RectangleF rect )
      {
         GraphicsPath path = new GraphicsPath();
         path.AddEllipse( rect );
         return path;
      }

      public static GraphicsPath CreateLines( PointF[] points )
      {
         GraphicsPath path = new GraphicsPath();
         path.AddLines( points );
         return path;
      }

      public static GraphicsPath CreateLines( Point[] points )
      {
         GraphicsPath path = new GraphicsPath();
         path.AddLines( points );
         return path;
      }

      public static GraphicsPath CreateLine( float x1, float y1, float x2, float y2 )
      {
         GraphicsPath path = new GraphicsPath();
         path.AddLine( x1, y1, x2, y2 );
         return path;
      }

      public static GraphicsPath CreateLine( int x1, int y1, int x2, int y2 )
      {
         return CreateLine( ( float ) x1, ( float ) y1, ( float ) x2, ( float ) y2 );
      }

      public static GraphicsPath CreateLine( PointF pt1, PointF pt2 )
      {
         GraphicsPath path = new GraphicsPath();
         path.AddLine( pt1, pt2 );
         return path;
      }

      public static GraphicsPath CreateLine( Point pt1, Point pt2 )
      {
         return CreateLine( new PointF( ( float ) pt1.X, ( float ) pt1.Y ), new PointF( pt2.X, ( float ) pt2.Y ) );
      }

      /// <summary>
      /// Builds a path from a boxed shape: a RectangleF or Rectangle becomes a rectangle, an array
      /// of exactly two points becomes a line, and three or more points become a closed polygon.
      /// Arrays with fewer than two points throw ArgumentException, and so does any other type,
      /// null included.
      /// </summary>
      public static GraphicsPath CreateShape( object shape )
      {
         GraphicsPath path = new GraphicsPath();

         if ( shape is RectangleF )
            path.AddRectangle( ( RectangleF ) shape );
         else if ( shape is Rectangle )
            path.AddRectangle( ( Rectangle ) shape );
         else if ( shape is PointF[] )
         {
            if ( ( ( PointF[] ) shape ).Length < 2 )
               throw new ArgumentException( A.EOQ.K(17601) );

            if ( ( ( PointF[] ) shape ).Length == 2 )
               path.AddLine( ( ( PointF[] ) shape )[ 0 ], ( ( PointF[] ) shape )[ 1 ] );
            else
               path.AddPolygon( shape as PointF[] );
         }
         else if ( shape is Point[] )
         {
            if ( ( ( Point[] ) shape ).Length < 2 )
               throw new ArgumentException( A.EOQ.K(17601) );

            if ( ( ( Point[] ) shape ).Length == 2 )
               path.AddLine( ( ( Point[] ) shape )[ 0 ], ( ( Point[] ) shape )[ 1 ] );
            else
               path.AddPolygon( shape as Point[] );
         }
         else
            throw new ArgumentException( A.EOQ.K(17692) );

         return path;
      }

      /// <summary>
      /// Each coordinate becomes axis minus itself, which reflects it across the line at half the
      /// axis value. An axis component of 0 leaves that coordinate unchanged, so (0, h) flips only
      /// vertically. Example: axis (100, 0) maps (30, 5) to (70, 5). The input array is left as it
      /// is; only the clone changes.
      /// </summary>
      public static PointF[] MirrorPoints( PointF[] points, PointF axis )
      {
         PointF[] result = points.Clone() as PointF[];

         for ( int index = 0; index < points.Length; index++ )
         {
            result[ index ].X = ( axis.X != 0 ) ? axis.X - points[ index ].X : points[ index ].X;
            result[ index ].Y = ( axis.Y != 0 ) ? axis.Y - points[ index ].Y : points[ index ].Y;
         }
         return result;
      }

      /// <summary>
      /// Flattens a clone, so the caller's path keeps its curves; the clone is disposed, and only a
      /// copy of its point array is returned.
      /// </summary>
      public static PointF[] GetFlattenedPoints( GraphicsPath path )
      {
         PointF[] result = null;
         GraphicsPath grPath = path.Clone() as GraphicsPath;
         try
         {
            grPath.Flatten();
            result = grPath.PathPoints.Clone() as PointF[];
         }
         finally
         {
            if ( grPath != null )
               grPath.Dispose();
         }
         return result;
      }

      /// <summary>
      /// Appends the six Matrix.Elements in the order m11, m12, m21, m22, dx, dy, each with the
      /// same format and the given provider. A null matrix gives an empty string.
      /// </summary>
      public static string MatrixToString( Matrix matrix, IFormatProvider provider )
      {
         StringBuilder _strValue = new StringBuilder( 200 );

         if ( matrix != null )
         {
            foreach ( float element in matrix.Elements )
               _ = _strValue.AppendFormat( provider, A.EOQ.K(17745), element );
         }

         return _strValue.ToString();
      }

      /// <summary>
      /// Scales each 0..255 channel to 0..1 and formats them with the NumberFi provider of GUQ.GV;
      /// the last argument is one of two fixed strings, chosen by stroke. Example: R 255, G 128, B
      /// 0 gives 1, about 0.502 and 0.
      /// </summary>
      public static string ColorToString( Color color, bool stroke )
      {
         return string.Format
         (
            GUQ.GV.NumberFi,
            A.EOQ.K(17760),
            color.R / 255.0f,
            color.G / 255.0f,
            color.B / 255.0f,
            ( !stroke ) ? A.EOQ.K(17791) : A.EOQ.K(17796)
         );
      }

      /// <summary>
      /// Prefers the colour of the pen's brush, through GetBrushColor, over Pen.Color. Any
      /// exception, including GetBrushColor's ArgumentException for an unknown brush type, yields
      /// Transparent, as does a null pen.
      /// </summary>
      public static Color GetPenColor( Pen pen )
      {
         Color retVal = Color.Transparent;
         try
         {
            if ( pen != null )
               retVal = ( pen.Brush == null ) ? pen.Color : GetBrushColor( pen.Brush );
         }
         catch ( Exception )
         {
            retVal = Color.Transparent;
         }

         return retVal;
      }

      /// <summary>
      /// Fills colors and positions from the brush and, for a linear gradient with a transform,
      /// computes startPoint and endPoint inside bounds. Returns false for a null brush and for any
      /// brush that is neither a LinearGradientBrush nor a PathGradientBrush, leaving the ref
      /// arguments untouched; otherwise returns true.
      /// </summary>
      public static bool GetGradientInfo( Brush brush, RectangleF bounds, ref Color[] colors, ref float[] positions, ref PointF startPoint, ref PointF endPoint )
      {
         bool hasColors = false;
         Matrix _matrix = null;
         Color _end, _start;
         _end = _start = Color.Empty;

         if ( brush == null )
            return false;

         if ( brush is LinearGradientBrush )
         {
            // An exception from reading InterpolationColors is treated the same as a null value:
            // the brush counts as having no interpolation colours.
            try
            {
               hasColors = ( ( LinearGradientBrush ) brush ).InterpolationColors != null;
            }
            catch ( Exception )
            {
               hasColors = false;
            }

            // With interpolation colours, their colour and position arrays are passed through
            // unchanged. Without them, the first and last LinearColors are used with positions
            // 0.05 and 0.95.
            if ( hasColors )
            {
               _start = ( brush as LinearGradientBrush ).InterpolationColors.Colors[ 0 ];
               _end = ( brush as LinearGradientBrush ).InterpolationColors.Colors[ ( brush as LinearGradientBrush ).InterpolationColors.Colors.Length - 1 ];
               colors = ( brush as LinearGradientBrush ).InterpolationColors.Colors;
               positions = ( brush as LinearGradientBrush ).InterpolationColors.Positions;
            }
            else
            {
               _start = ( brush as LinearGradientBrush ).LinearColors[ 0 ];
               _end = ( brush as LinearGradientBrush ).LinearColors[ ( brush as LinearGradientBrush ).LinearColors.Length - 1 ];
               colors = new Color[] { ( brush as LinearGradientBrush ).LinearColors[ 0 ], ( brush as LinearGradientBrush ).LinearColors[ ( brush as LinearGradientBrush ).LinearColors.Length - 1 ] };
               positions = new float[] { 0.05f, 0.95f };
            }

            // The transform sets the direction. A horizontal vector from the centre of the brush
            // rectangle to the middle of its right edge is transformed, with translation ignored
            // by TransformVectors, and its polar angle becomes the gradient angle.
            _matrix = ( brush as LinearGradientBrush ).Transform;
            if ( _matrix != null )
            {
               RectangleF grBounds = ( brush as LinearGradientBrush ).Rectangle;
               PointF centerPt = new PointF( grBounds.X + grBounds.Width / 2, grBounds.Y + grBounds.Height / 2 );
               PointF rigthCenterPt = new PointF( grBounds.X + grBounds.Width, grBounds.Y + grBounds.Height / 2 );
               PointF[] pts = new PointF[] { centerPt, rigthCenterPt };
               float angle, radius, dif;
               angle = radius = dif = 0;
               bool isVertical = false;

               _matrix.TransformVectors( pts );
               IxvoTran.Geometry.Geometry2D.Convert.CartesianToPolar( pts[ 0 ], pts[ 1 ], ref angle, ref radius );
               // Negative angles are folded into 0..360: -30 becomes 330.
               angle = ( angle < 0 ) ? 360.0f - Math.Abs( angle ) : angle;

               // Angles within one degree of a multiple of 90 snap to it. 181 gives dif 1 and
               // becomes 180; 89.5 gives dif 89.5, mod 0 and becomes 90. Other angles keep their
               // value.
               dif = angle % 90;
               float mod = angle - dif;
               if ( dif != 0 )
               {
                  if ( Math.Abs( dif ) <= 1 ) // less the 1 degree - round down
                     angle = mod;
                  else if ( Math.Abs( dif ) >= 89 )
                     angle = mod + 90;
               }

               // Quadrant index: below 90 gives 0, 90 to below 180 gives 1, 180 to below 270 gives
               // 2, 270 to below 360 gives 3, and an angle snapped up to 360 gives 4. Quadrants 0,
               // 3 and 4 start at the top-left of bounds and measure along its height. Quadrants 1
               // and 2 start at the bottom-right and measure along its width.
               int _quarter = ( angle > 0 ) ? ( int ) Math.Floor( angle / 90.0f ) : ( int ) Math.Ceiling( angle / 90.0f );
               switch ( _quarter )
               {
                  case 0:
                  case 3:
                  case 4:
                     isVertical = true;
                     break;
               }
               startPoint = ( isVertical ) ? new PointF( bounds.Left, bounds.Top ) : new PointF( bounds.Right, bounds.Bottom );

               // The gradient length is that side of bounds times the last position. Example: with
               // no interpolation colours, a bounds height of 100 and quadrant 0, endPoint lies 95
               // units from the top-left corner at the snapped angle.
               IxvoTran.Geometry.Geometry2D.Convert.PolarToCartesian( startPoint, angle, ( ( isVertical ) ? bounds.Height : bounds.Width ) * positions[ positions.Length - 1 ], ref endPoint );
            }
         }
         else if ( brush is PathGradientBrush )
         {
            // For a path gradient, the first surround colour is the start and the centre colour is
            // the end. positions becomes two zeros, and the start and end points are left as
            // passed in.
            _end = ( brush as PathGradientBrush ).CenterColor;
            _start = ( brush as PathGradientBrush ).SurroundColors[ 0 ];
            colors = new Color[] { _start, _end };
            positions = new float[ 2 ];
         }
         else
            return false;

         return true;
      }

      /// <summary>
      /// Formats the R, G and B of each colour through one fixed format, concatenates the results
      /// and trims outer whitespace. A null array gives an empty string.
      /// </summary>
      public static string ColorsToString( Color[] colors )
      {
         string _strValue = "";

         if ( colors == null )
            return _strValue;

         foreach ( Color clr in colors )
            _strValue += string.Format( A.EOQ.K(17801), clr.R, clr.G, clr.B );

         _strValue = _strValue.Trim();

         return _strValue;
      }

      /// <summary>
      /// Three bytes per colour in R, G, B order, with alpha dropped; two colours give six bytes. A
      /// null array gives an empty array.
      /// </summary>
      public static byte[] ColorsToBytes( Color[] colors )
      {
         ArrayList _bytes = new ArrayList();

         if ( colors != null )
         {
            for ( int index = 0; index < colors.Length; index++ )
            {
               _ = _bytes.Add( colors[ index ].R );
               _ = _bytes.Add( colors[ index ].G );
               _ = _bytes.Add( colors[ index ].B );
            }
         }

         return _bytes.ToArray( typeof( byte ) ) as byte[];
      }

      /// <summary>
      /// Picks one colour per brush type. A solid brush gives its colour. A linear gradient gives
      /// its first interpolation colour when that can be read, else its first linear colour. A
      /// hatch gives its background, a path gradient its centre colour, and a texture white. Null
      /// gives Color.Empty; any other brush type throws ArgumentException.
      /// </summary>
      public static Color GetBrushColor( Brush brush )
      {
         Color retVal = Color.Empty;

         if ( brush == null )
            return retVal;

         if ( brush is SolidBrush )
            retVal = ( brush as SolidBrush ).Color;
         else if ( brush is LinearGradientBrush )
         {
            bool hasColors = false;

            try
            {
               hasColors = ( ( LinearGradientBrush ) brush ).InterpolationColors != null;
            }
            catch ( Exception )
            {
               hasColors = false;
            }

            if ( hasColors )
               retVal = ( brush as LinearGradientBrush ).InterpolationColors.Colors[ 0 ];
            else
               retVal = ( brush as LinearGradientBrush ).LinearColors[ 0 ];
         }
         else if ( brush is HatchBrush )
            retVal = ( brush as HatchBrush ).BackgroundColor;
         else if ( brush is PathGradientBrush )
            retVal = ( brush as PathGradientBrush ).CenterColor;
         else if ( brush is TextureBrush )
            retVal = Color.White;
         else
            throw new ArgumentException( A.EOQ.K(17844) );

         return retVal;
      }
      #endregion
      #region image stuff
      public static byte[] GetImageBytes( Image image )
      {
         return GetImageBytes( image, false );
      }

      /// <summary>
      /// Encodes the image, or a grayscale copy of it, into a byte array. The encoder is the one
      /// whose MIME type matches a fixed string, with quality from GUQ.YV and colour depth from
      /// GUQ.OV.
      /// </summary>
      public static byte[] GetImageBytes( Image image, bool grayscale )
      {
         byte[] data = null;
         Image img = null;

         if ( grayscale == true )
         {
            // X, Y, Z = R, G, B
            const float redFactorX = 0.3086f;
            const float greenFactorY = 0.6094f;
            const float blueFactorZ = 0.0820f;

            using ( Bitmap destImg = new Bitmap( image.Width, image.Height ) )
            {
               using ( Graphics destGr = Graphics.FromImage( destImg ) )
               {
                  // Each of the first three matrix columns computes 0.3086 R + 0.6094 G + 0.0820
                  // B, so the output R, G and B are equal. The weights sum to 1.0, so white stays
                  // 255 and black stays 0.
                  ImageAttributes destrImgAttrs = new ImageAttributes();

                  //creates a new grayscale colormatrix
                  destrImgAttrs.SetColorMatrix( new ColorMatrix( new float[][] {
                                                                  new float[] { redFactorX, redFactorX, redFactorX, 0, 0 },
                                                                  new float[] { greenFactorY, greenFactorY, greenFactorY, 0, 0 },
                                                                  new float[] { blueFactorZ, blueFactorZ, blueFactorZ, 0, 0 },
                                                                  new float[] {0, 0, 0, 1, 0, 0},
                                                                  new float[] {0, 0, 0, 0, 1, 0},
                                                                  new float[] {0, 0, 0, 0, 0, 1}
                                                               }
                  ) );

                  destGr.DrawImage( image, new Rectangle( 0, 0, image.Width, image.Height ), 0, 0, image.Width, image.Height, GraphicsUnit.Pixel, destrImgAttrs );
                  destrImgAttrs.Dispose();

                  // The clone outlives destImg, which its using block disposes. The clone is
                  // disposed after encoding because it belongs to this method.
                  img = destImg.Clone() as Image;
               }
            }
         }
         else
            img = image;

         // On the non-grayscale path the caller's image is encoded directly and is not disposed
         // here. It must be a Bitmap because of the cast used for Save.
         using ( MemoryStream ms = new MemoryStream() )
         {
            EncoderParameters prms = new EncoderParameters( 2 );
            prms.Param[ 0 ] = new EncoderParameter( System.Drawing.Imaging.Encoder.Quality, ( long ) GUQ.YV );
            prms.Param[ 1 ] = new EncoderParameter( System.Drawing.Imaging.Encoder.ColorDepth, GUQ.OV );
            ImageCodecInfo imgCodecInfo = FindEncoder( A.EOQ.K(17905) );
            ( img as Bitmap ).Save( ms, imgCodecInfo, prms );
            ms.Position = 0;
            data = ms.ToArray();
            if ( grayscale == true )
               img.Dispose();
         }

         return data;
      }

      /// <summary>
      /// Linear search through the installed GDI+ encoders for an exact MIME type match; returns
      /// null when none matches.
      /// </summary>
      static ImageCodecInfo FindEncoder( string mimeType )
      {
         var codecs = ImageCodecInfo.GetImageEncoders();
         for ( int i = 0; i < codecs.Length; i++ )
         {
            if ( codecs[ i ].MimeType == mimeType )
               return codecs[ i ];
         }
         return null;
      }

      /// <summary>
      /// Maps the four corners of the rectangle from world to device space through the graphics
      /// transforms. Only the transformed top-left and bottom-right corners build the result, so
      /// under rotation it differs from the bounding box of all four.
      /// </summary>
      public static RectangleF WorldToDevice( Graphics graphics, RectangleF rect )
      {
         PointF[] points = new PointF[ 4 ];

         points[ 0 ].X = rect.Left;
         points[ 0 ].Y = rect.Top;
         points[ 1 ].X = rect.Right;
         points[ 1 ].Y = rect.Top;
         points[ 2 ].X = rect.Right;
         points[ 2 ].Y = rect.Bottom;
         points[ 3 ].X = rect.Left;
         points[ 3 ].Y = rect.Bottom;

         graphics.TransformPoints( CoordinateSpace.World, CoordinateSpace.Device, points );

         return RectangleF.FromLTRB( points[ 0 ].X, points[ 0 ].Y, points[ 2 ].X, points[ 2 ].Y );
      }

      /// <summary>
      /// Works out where an image is drawn inside bounds. Its size comes from its pixel size and
      /// resolution at the device DPI and page scale, passed through WorldToDevice. The alignment
      /// then positions that size, or rescales it for Fit and Stretch. Empty bounds, an alignment
      /// with no case, or any exception return bounds unchanged.
      /// </summary>
      public static RectangleF GetAlignedBounds( Image image, RectangleF bounds, ImageAlign align )
      {
         float width = 0;
         float height = 0;
         float X = 0;
         float Y = 0;

         RectangleF imgSize = bounds;

         try
         {
            if ( bounds.Equals( RectangleF.Empty ) )
               return imgSize;

            // The window behind the Graphics depends on GUQ.QN: the active window when it is
            // false, otherwise the main window of the current process.
            IntPtr hWnd = ( GUQ.QN == false ) ? PdfHelpers.GetActiveWindow() : Process.GetCurrentProcess().MainWindowHandle;

            Graphics gr = Graphics.FromHwnd( hWnd );
            // Physical image size at device resolution: 300 pixels at 300 dpi, drawn on a graphics
            // with DpiX 96 and PageScale 1, gives 96 device units.
            RectangleF origImageSize = RectangleF.FromLTRB( 0, 0, image.Size.Width / image.HorizontalResolution * gr.DpiX * gr.PageScale, image.Size.Height / image.VerticalResolution * gr.DpiY * gr.PageScale );
            RectangleF transformedImageSize = WorldToDevice( gr, origImageSize );
            gr.Dispose();

            width = transformedImageSize.Width;
            height = transformedImageSize.Height;

            switch ( align )
            {
               case ImageAlign.TopLeft:
                  X = bounds.Left;
                  Y = bounds.Top;
                  break;
               case ImageAlign.BottomLeft:
                  X = bounds.Left;
                  Y = bounds.Bottom - height;
                  break;
               case ImageAlign.TopRight:
                  X = bounds.Right - width;
                  Y = bounds.Top;
                  break;
               case ImageAlign.BottomRight:
                  X = bounds.Right - width;
                  Y = bounds.Bottom - height;
                  break;
               case ImageAlign.Center:
                  X = ( bounds.Right + bounds.Left - width ) / 2;
                  Y = ( bounds.Bottom + bounds.Top - height ) / 2;
                  break;
               case ImageAlign.TopCenter:
                  X = bounds.X + bounds.Width / 2 - width / 2;
                  Y = bounds.Y;
                  break;
               case ImageAlign.BottomCenter:
                  X = bounds.X + bounds.Width / 2 - width / 2;
                  Y = bounds.Bottom - height;
                  break;
               case ImageAlign.MiddleLeft:
                  X = bounds.X;
                  Y = bounds.Y + bounds.Height / 2 - height / 2;
                  break;
               case ImageAlign.MiddleRight:
                  X = bounds.Right - width;
                  Y = bounds.Y + bounds.Height / 2 - height / 2;
                  break;
               // Fit keeps the aspect ratio of the image and fills one side of bounds. Example:
               // bounds 200x100 have ratio 2 and a 100x100 image has ratio 1. Since 2 is larger,
               // height becomes 100, width becomes 100, and X is centred at left + 50. A bounds
               // height of zero skips all of this and leaves X and Y at 0 with the natural size.
               case ImageAlign.Fit:
                  float img_height = bounds.Bottom - bounds.Top;
                  float img_width = bounds.Right - bounds.Left;
                  if ( img_height != 0 )
                  {
                     float store_height = img_width / img_height;
                     float image_ratio = width / height;

                     if ( store_height > image_ratio )
                     {
                        height = img_height;
                        width = image_ratio * height;
                        width = ( width == 0 ) ? bounds.Width : width;
                        height = ( height == 0 ) ? bounds.Height : height;
                        Y = bounds.Top;
                        X = ( bounds.Right + bounds.Left - width ) / 2;
                     }
                     else
                     {
                        // Here the image is relatively wider than bounds, so it takes the full
                        // width and is centred vertically. An image ratio of zero leaves X and Y
                        // at 0.
                        width = img_width;
                        if ( image_ratio != 0 )
                        {
                           height = width / image_ratio;
                           width = ( width == 0 ) ? bounds.Width : width;
                           height = ( height == 0 ) ? bounds.Height : height;
                           X = bounds.Left;
                           Y = ( bounds.Bottom + bounds.Top - height ) / 2;
                        }
                     }
                  }
                  break;
               case ImageAlign.Stretch:
                  width = bounds.Right - bounds.Left;
                  height = bounds.Bottom - bounds.Top;
                  X = bounds.Left;
                  Y = bounds.Top;
                  break;
               // Tile places the natural size at the top-left corner and shrinks it only where it
               // is larger than bounds.
               case ImageAlign.Tile:
                  X = bounds.Left;
                  Y = bounds.Top;
                  width = ( width > bounds.Width ) ? bounds.Width : width;
                  height = ( height > bounds.Height ) ? bounds.Height : height;
                  break;
               default:
                  return imgSize;
            }

            imgSize = RectangleF.FromLTRB( X, Y, X + width, Y + height );
         }
         catch ( Exception )
         {
            imgSize = bounds;
         }
         return imgSize;
      }
      #endregion
      #region Convert BMP to PNG and back
      /// <summary>
      /// The Rgb24 and Bgra32 overloads rebuild an opaque Color from the three channels, dropping
      /// any alpha, and hand it to the Color overload.
      /// </summary>
      static void WritePixel( MemoryStream stream, Rgb24 pixel, bool grayscale )
      {
         Color _clr = Color.FromArgb( pixel.Red, pixel.Green, pixel.Blue );
         WritePixel( stream, _clr, grayscale );
      }

      private static void WritePixel( MemoryStream stream, Bgra32 pixel, bool grayscale )
      {
         Color _clr = Color.FromArgb( pixel.Red, pixel.Green, pixel.Blue );
         WritePixel( stream, _clr, grayscale );
      }

      /// <summary>
      /// Writes one byte per pixel in grayscale mode: the plain channel average scaled to 0..255
      /// and truncated. Otherwise writes three bytes in R, G, B order. Example: pure red gives 255
      /// / 765 × 255 = 85.
      /// </summary>
      static void WritePixel( MemoryStream stream, Color color, bool grayscale )
      {
         if ( grayscale == true )
            stream.WriteByte( ( byte ) ( GetBrightness( color ) * 255.0f ) );
         else
         {
            stream.WriteByte( color.R );
            stream.WriteByte( color.G );
            stream.WriteByte( color.B );
         }
      }

      /// <summary>
      /// Handles 48bpp RGB and both 64bpp formats and reads one Rgb48 per pixel; any other format
      /// returns null. Each pixel becomes either one 16-bit average or three 16-bit channels in R,
      /// G, B order, in the machine byte order of BitConverter.
      /// </summary>
      static byte[] Read48bppPixels( Bitmap bitmap, bool grayscale )
      {
         byte[] result = null;

         using ( MemoryStream _res = new MemoryStream() )
         {
            if ( bitmap.PixelFormat == PixelFormat.Format48bppRgb || bitmap.PixelFormat == PixelFormat.Format64bppArgb || bitmap.PixelFormat == PixelFormat.Format64bppPArgb )
            {
               Type pType = typeof( Rgb48 );
               Rectangle rect = new Rectangle( 0, 0, bitmap.Width, bitmap.Height );
               BitmapData srcData = bitmap.LockBits( rect, ImageLockMode.ReadWrite, bitmap.PixelFormat );
               int stride = srcData.Stride;
               long buffer = srcData.Scan0.ToInt64();
               System.IntPtr pIn = new System.IntPtr( buffer );
               // Rgb48 is 6 bytes. The 64bpp formats carry a fourth 16-bit channel, so the step
               // becomes 8 and that channel is skipped.
               int len = ( bitmap.PixelFormat == PixelFormat.Format48bppRgb ) ? Marshal.SizeOf( pType ) : Marshal.SizeOf( pType ) + 2;

               long tmp = buffer;

               for ( int y = 0; y < bitmap.Height; y++ )
               {
                  // Each row starts again from Scan0 plus y times the stride, so padding at the
                  // end of a row is never read as pixels. Every Read*Pixels method walks rows this
                  // way.
                  pIn = new System.IntPtr( buffer + y * stride );
                  tmp = pIn.ToInt64();

                  for ( int x = 0; x < bitmap.Width; x++ )
                  {
                     Rgb48 rgbData = ( Rgb48 ) Marshal.PtrToStructure( pIn, pType );
                     if ( grayscale )
                     {
                        // The three shorts are added as int before dividing, so the sum cannot
                        // overflow; only the two bytes of the short average are written.
                        byte[] grayRgb = BitConverter.GetBytes( ( short ) ( ( rgbData.Red + rgbData.Green + rgbData.Blue ) / 3 ) );
                        _res.Write( grayRgb, 0, 2 );
                     }
                     else
                     {
                        _res.Write( BitConverter.GetBytes( rgbData.Red ), 0, 2 );
                        _res.Write( BitConverter.GetBytes( rgbData.Green ), 0, 2 );
                        _res.Write( BitConverter.GetBytes( rgbData.Blue ), 0, 2 );
                     }

                     tmp += len;
                     pIn = new System.IntPtr( tmp );
                  }
               }

               bitmap.UnlockBits( srcData );
               srcData = null;

               result = _res.ToArray();
            }
         }

         return result;
      }
      #endregion
      #region image transparency stuff
      /// <summary>
      /// Returns a copy of the image cut to the graphics clip. With no clip, an infinite clip or
      /// empty bounds, it returns a plain clone. Otherwise the image is stretched over a
      /// transparent 32bpp ARGB bitmap the size of bounds times scale, rounded up. The clip is
      /// scaled the same way and shifted to start at the origin, and pixels outside it stay
      /// transparent.
      /// </summary>
      public static Image ClipImage( Image image, RectangleF bounds, Graphics graphics, float scale )
      {
         Image result = null;
         Region drgnImageBounds = graphics.Clip;
         RectangleF rectImageBounds = RectangleF.Empty;

         if ( drgnImageBounds == null )
            return image.Clone() as Image;
         if ( drgnImageBounds.IsInfinite( graphics ) )
            return image.Clone() as Image;
         if ( bounds.IsEmpty )
            return image.Clone() as Image;

         // Example: bounds (10, 20, 50, 30) at scale 2 become (20, 40, 100, 60), giving a 100x60
         // bitmap and a clip shifted by (-20, -40).
         rectImageBounds = ScaleRectangle( scale, bounds );

         Bitmap bmImageDestination = new Bitmap(
             ( int ) Math.Ceiling( rectImageBounds.Width ), ( int ) Math.Ceiling( rectImageBounds.Height ), PixelFormat.Format32bppArgb );
         bmImageDestination.SetResolution( image.HorizontalResolution, image.VerticalResolution );

         using ( Graphics grImageDestination = Graphics.FromImage( bmImageDestination ) )
         {
            grImageDestination.Clear( Color.Transparent );

            Matrix transform = new Matrix();
            transform.Scale( scale, scale );

            drgnImageBounds.Transform( transform );
            drgnImageBounds.Translate( -rectImageBounds.Left, -rectImageBounds.Top );

            grImageDestination.SetClip( drgnImageBounds, CombineMode.Intersect );

            grImageDestination.DrawImage( image, 0, 0, rectImageBounds.Width, rectImageBounds.Height );
         }

         result = bmImageDestination;

         return result;
      }

      /// <summary>
      /// Same approach, using the clip read from GUQ.EV. The bitmap is sized in image pixels rather
      /// than by a scale factor, and the original image, not a clone, is returned whenever no
      /// clipping is needed.
      /// </summary>
      public static Image ClipImage( Image image, RectangleF bounds )
      {
         Bitmap result = null;
         Region drgnImageBounds = GUQ.EV.Clip;
         Rectangle rectImageBounds = Rectangle.Empty;

         if ( drgnImageBounds == null )
            return image;
         if ( drgnImageBounds.IsInfinite( GUQ.EV.Graphics.Graphics ) )
            return image;
         if ( bounds.IsEmpty )
            return image;

         // Bounds are converted to image pixels by the image resolution over DpiX or DpiY times
         // PageScale, then truncated. Example: with a 300 dpi image, DpiX 96 and PageScale 1, a
         // left edge of 96 becomes 300.
         rectImageBounds = Rectangle.FromLTRB(
            ( int ) ( bounds.Left * image.HorizontalResolution / ( GUQ.EV.DpiX * GUQ.EV.PageScale ) ),
            ( int ) ( bounds.Top * image.VerticalResolution / ( GUQ.EV.DpiY * GUQ.EV.PageScale ) ),
            ( int ) ( bounds.Right * image.HorizontalResolution / ( GUQ.EV.DpiX * GUQ.EV.PageScale ) ),
            ( int ) ( bounds.Bottom * image.VerticalResolution / ( GUQ.EV.DpiY * GUQ.EV.PageScale ) )
         );

         // The part of the image rectangle that lies outside the clip decides the work: if there
         // is none, the clip removes nothing and the image is returned as it is.
         using ( Region outsideClip = new Region( rectImageBounds ) )
         {
            outsideClip.Exclude( drgnImageBounds );
            if ( outsideClip.IsEmpty( GUQ.EV.Graphics.Graphics ) )
               return image;
         }

         using ( Bitmap bmImageSource = new Bitmap( image ) )
         {
            // Indexed formats are replaced by 32bpp ARGB because GDI+ cannot create a Graphics on
            // an indexed bitmap; other formats are kept.
            result = new Bitmap( rectImageBounds.Width, rectImageBounds.Height, ( ( image.PixelFormat & PixelFormat.Indexed ) != 0 ) ? PixelFormat.Format32bppArgb : image.PixelFormat );
            result.SetResolution( image.HorizontalResolution, image.VerticalResolution );

            using ( Graphics grImageDestination = Graphics.FromImage( result ) )
            {
               Matrix transform = new Matrix();
               transform.Scale(
                  image.HorizontalResolution / ( GUQ.EV.DpiX * GUQ.EV.PageScale ),
                  image.VerticalResolution / ( GUQ.EV.DpiY * GUQ.EV.PageScale )
               );

               drgnImageBounds.Transform( transform );
               drgnImageBounds.Translate( -rectImageBounds.Left, -rectImageBounds.Top );

               grImageDestination.SetClip( drgnImageBounds, CombineMode.Intersect );

               grImageDestination.DrawImage( bmImageSource, 0, 0, rectImageBounds.Width, rectImageBounds.Height );
            }
         }

         // Pixels that are black with alpha below 255 are then made fully transparent.
         ClearBlackTransparent( ref result );

         return result;
      }

      /// <summary>
      /// Visits every pixel with GetPixel and SetPixel. A pixel with alpha below 255 and R, G and B
      /// all 0 is replaced by Color.Transparent, which is white with alpha 0. Fully opaque black
      /// pixels are kept. The ref parameter is never reassigned.
      /// </summary>
      public static void ClearBlackTransparent( ref Bitmap bitmap )
      {
         Color clrOriginal = Color.Empty;
         Color clrTransparent = Color.Empty;
         for ( int x = 0; x < bitmap.Width; x++ )
         {
            for ( int y = 0; y < bitmap.Height; y++ )
            {
               clrOriginal = bitmap.GetPixel( x, y );
               if ( clrOriginal.A < 255 )
               {
                  if ( ( clrOriginal.R == 0 ) && ( clrOriginal.G == 0 ) && ( clrOriginal.B == 0 ) )
                  {
                     clrTransparent = Color.Transparent;
                     bitmap.SetPixel( x, y, clrTransparent );
                  }
               }
            }
         }
      }

      /// <summary>
      /// Copies the locked pixels into a byte array of width × height × 4 bytes. This matches the
      /// buffer only for 32bpp formats, where each row is exactly four bytes per pixel with no
      /// padding. Bytes come in B, G, R, A order.
      /// </summary>
      public static void ClearTransparentPixels( ref Bitmap bitmap )
      {
         Rectangle rect = new Rectangle( 0, 0, bitmap.Width, bitmap.Height );
         BitmapData bitmapData = bitmap.LockBits( rect, ImageLockMode.ReadWrite, bitmap.PixelFormat );

         IntPtr ptr = bitmapData.Scan0;

         int bits = bitmap.Width * bitmap.Height * 4;
         byte[] _imgBytes = new byte[ bits ];

         Marshal.Copy( ptr, _imgBytes, 0, bits );

         for ( int i = 0; i < _imgBytes.Length; i += 4 )
         {
            // A pixel whose alpha byte (the fourth) is zero has all four bytes cleared.
            if ( _imgBytes[ i + 3 ] == 0 )
               _imgBytes[ i ] = _imgBytes[ i + 1 ] = _imgBytes[ i + 2 ] = _imgBytes[ i + 3 ] = 0;
         }

         Marshal.Copy( _imgBytes, 0, ptr, bits );
         bitmap.UnlockBits( bitmapData );
      }

      /// <summary>
      /// Turns a copy of the image into a mask: pixels whose four bytes are all zero stay zero, and
      /// every other pixel becomes opaque white, with all four bytes at 255. isOpaque ends false as
      /// soon as one all-zero pixel exists. The caller owns the returned bitmap.
      /// </summary>
      public static Image CreateMask( Image image, ref bool isOpaque, RectangleF bounds )
      {
         isOpaque = true;

         Bitmap bmpSource = new Bitmap( image );
         Rectangle rect = new Rectangle( 0, 0, bmpSource.Width, bmpSource.Height );
         BitmapData bitmapData = bmpSource.LockBits( rect, ImageLockMode.ReadWrite, bmpSource.PixelFormat );

         IntPtr ptr = bitmapData.Scan0;

         // Four bytes per pixel with no row padding are assumed. This holds for the 32bpp ARGB
         // copy that new Bitmap(image) creates.
         int bits = bmpSource.Width * bmpSource.Height * 4;
         byte[] _imgBytes = new byte[ bits ];

         Marshal.Copy( ptr, _imgBytes, 0, bits );

         for ( int i = 0; i < _imgBytes.Length; i += 4 )
         {
            if ( _imgBytes[ i ] == 0 && _imgBytes[ i + 1 ] == 0 && _imgBytes[ i + 2 ] == 0 && _imgBytes[ i + 3 ] == 0 )
            {
               _imgBytes[ i ] = _imgBytes[ i + 1 ] = _imgBytes[ i + 2 ] = _imgBytes[ i + 3 ] = 0;
               isOpaque = false;
            }
            else
               _imgBytes[ i ] = _imgBytes[ i + 1 ] = _imgBytes[ i + 2 ] = _imgBytes[ i + 3 ] = 255;
         }

         Marshal.Copy( _imgBytes, 0, ptr, bits );
         bmpSource.UnlockBits( bitmapData );

         return bmpSource;
      }

      /// <summary>
      /// Extracts the alpha channel as one byte per pixel in row order, and clears isOpaque when
      /// any pixel has alpha below 255. Example: a 2x2 image with one half-transparent pixel gives
      /// 4 bytes, one of them about 128, and isOpaque false.
      /// </summary>
      public static byte[] GetAlphaBytes( Image image, ref bool isOpaque )
      {
         isOpaque = true;

         Bitmap bmpSource = new Bitmap( image );
         Rectangle rect = new Rectangle( 0, 0, bmpSource.Width, bmpSource.Height );
         BitmapData bitmapData = bmpSource.LockBits( rect, ImageLockMode.ReadOnly, bmpSource.PixelFormat );

         IntPtr ptr = bitmapData.Scan0;

         int bits = bmpSource.Width * bmpSource.Height * 4;
         byte[] _imgBytes = new byte[ bits ];
         ArrayList result = new ArrayList( bmpSource.Width * bmpSource.Height );

         Marshal.Copy( ptr, _imgBytes, 0, bits );

         for ( int i = 0; i < _imgBytes.Length; i += 4 )
         {
            result.Add( _imgBytes[ i + 3 ] );
            if ( _imgBytes[ i + 3 ] != 255 )
               isOpaque = false;
         }

         bmpSource.UnlockBits( bitmapData );

         return result.ToArray( typeof( byte ) ) as byte[];
      }
      #endregion

      #region Convert BMP to PNG and back
      /// <summary>
      /// Expands each 1-bit pixel to its palette colour and writes it through WritePixel. Within a
      /// byte the highest bit is the leftmost pixel; BitArray index 7 is the most significant bit,
      /// so the inner loop counts down from 7. Example: width 10 uses two bytes per row, and the
      /// second byte yields only 2 pixels because x × 8 + (7 - i) must stay below 10.
      /// </summary>
      static byte[] Read1bppPixels( Bitmap bitmap, bool grayscale )
      {
         byte[] result = null;

         using ( MemoryStream _res = new MemoryStream() )
         {
            if ( bitmap.PixelFormat == PixelFormat.Format1bppIndexed )
            {
               Rectangle rect = new Rectangle( 0, 0, bitmap.Width, bitmap.Height );
               BitmapData srcData = bitmap.LockBits( rect, ImageLockMode.ReadWrite, bitmap.PixelFormat );
               long buffer = srcData.Scan0.ToInt64();
               System.IntPtr pIn = new System.IntPtr( buffer );

               ColorPalette p = bitmap.Palette;

               int stride = srcData.Stride;
               long tmp = buffer;

               for ( int y = 0; y < bitmap.Height; y++ )
               {
                  pIn = new System.IntPtr( buffer + y * stride );
                  tmp = pIn.ToInt64();

                  for ( int x = 0; x < ( bitmap.Width + 7 ) / 8; x++ )
                  {
                     byte[] buf = new byte[ 1 ];
                     Marshal.Copy( pIn, buf, 0, buf.Length );
                     BitArray bitArray = new BitArray( buf );
                     for ( int i = 7; i >= 0 && x * 8 + ( 7 - i ) < bitmap.Width; i-- )
                     {
                        Color clr;

                        // A set bit selects palette entry 1, and a clear bit selects entry 0.
                        if ( bitArray[ i ] )
                           clr = p.Entries[ 1 ];
                        else
                           clr = p.Entries[ 0 ];
                        WritePixel( _res, clr, grayscale );
                     }

                     tmp++;
                     pIn = new System.IntPtr( tmp );
                  }
               }

               bitmap.UnlockBits( srcData );
               srcData = null;

               result = _res.ToArray();
            }
         }

         return result;
      }

      /// <summary>
      /// Decodes 16bpp RGB555 pixels two bytes at a time. ReadRgb555 reads the first byte and moves
      /// the pointer one byte to read the second, and the loop moves one more byte, so the next
      /// pixel starts two bytes on.
      /// </summary>
      static byte[] Read16bppPixels( Bitmap bitmap, bool grayscale )
      {
         byte[] result = null;

         using ( MemoryStream _res = new MemoryStream() )
         {
           if ( bitmap.PixelFormat == PixelFormat.Format16bppRgb555 )
            {
               Rectangle rect = new Rectangle( 0, 0, bitmap.Width, bitmap.Height );
               BitmapData srcData = bitmap.LockBits( rect, ImageLockMode.ReadWrite, bitmap.PixelFormat );
               int stride = srcData.Stride;
               long buffer = srcData.Scan0.ToInt64();
               System.IntPtr pIn = new System.IntPtr( buffer );
               long tmp = buffer;

               for ( int y = 0; y < bitmap.Height; y++ )
               {
                  pIn = new System.IntPtr( buffer + y * stride );
                  tmp = pIn.ToInt64();

                  for ( int x = 0; x < bitmap.Width; x++ )
                  {
                     Rgb24 rgbData = ReadRgb555( ref pIn );
                     WritePixel( _res, rgbData, grayscale );

                     tmp = pIn.ToInt64();
                     tmp += 1;
                     pIn = new System.IntPtr( tmp );
                  }
               }

               bitmap.UnlockBits( srcData );
               srcData = null;

               result = _res.ToArray();
            }
         }

         return result;
      }

      /// <summary>
      /// Unpacks two 4-bit palette indices per byte, high nibble first, and writes each palette
      /// colour through WritePixel.
      /// </summary>
      static byte[] Read4bppPixels( Bitmap bitmap, bool grayscale )
      {
         byte[] result = null;
         Color transpClr = System.Drawing.Color.Empty;

         using ( MemoryStream _res = new MemoryStream() )
         {
            if ( bitmap.PixelFormat == PixelFormat.Format4bppIndexed )
            {
               Rectangle rect = new Rectangle( 0, 0, bitmap.Width, bitmap.Height );
               BitmapData srcData = bitmap.LockBits( rect, ImageLockMode.ReadWrite, bitmap.PixelFormat );
               int stride = srcData.Stride;
               long buffer = srcData.Scan0.ToInt64();
               System.IntPtr pIn = new System.IntPtr( buffer );

               ColorPalette p = bitmap.Palette;

               long tmp = buffer;

               for ( int y = 0; y < rect.Height; y++ )
               {
                  pIn = new System.IntPtr( buffer + y * stride );
                  tmp = pIn.ToInt64();

                  for ( int x = 0; x < rect.Width; x += 2 ) // the last byte of a row may hold a single pixel
                  {
                     pIn = new System.IntPtr( tmp );
                     byte currPixel = Marshal.ReadByte( pIn );
                     // i is 1 only for the last pixel of an odd-width row. Example: width 5 reads
                     // bytes at x = 0, 2 and 4, and only the high nibble of the last byte is used.
                     // n = 0 takes the high nibble, and n = 1 takes the low one.
                     for ( int i = ( ( ( x + 1 ) == rect.Width ) ? 1 : 2 ), n = 0; n < i; n++ )
                     {
                        Color pixelColor;

                        int tmpPixel = ( n == 0 ) ? ( currPixel >> 4 ) & 0x0f : ( currPixel & 0x0f );
                        // An index beyond the palette takes the first palette colour seen with
                        // alpha 0, made opaque, or white if none has been seen yet. That first
                        // colour is kept for the rest of the image, across rows.
                        if ( tmpPixel < p.Entries.Length )
                        {
                           pixelColor = p.Entries[ tmpPixel ];
                           if ( pixelColor.A == 0 )
                           {
                              if ( transpClr == Color.Empty )
                                 transpClr = pixelColor;
                           }
                        }
                        else
                        {
                           if ( transpClr != Color.Empty )
                              pixelColor = Color.FromArgb( transpClr.R, transpClr.G, transpClr.B );
                           else
                              pixelColor = Color.White;
                        }
                        WritePixel( _res, pixelColor, grayscale );
                     }// end for n

                     tmp++;
                  }// end for x
               }//end for y

               bitmap.UnlockBits( srcData );
               srcData = null;

               result = _res.ToArray();
            }
         }

         return result;
      }

      /// <summary>
      /// One palette index per byte. Indices beyond the palette are handled as in Read4bppPixels,
      /// using the first transparent palette colour seen so far, or white.
      /// </summary>
      static byte[] Read8bppPixels( Bitmap bitmap, bool grayscale )
      {
         byte[] result = null;
         Color transpClr = Color.Empty;

         using ( MemoryStream _res = new MemoryStream() )
         {
            if ( bitmap.PixelFormat == PixelFormat.Format8bppIndexed )
            {
               Rectangle rect = new Rectangle( 0, 0, bitmap.Width, bitmap.Height );
               BitmapData srcData = bitmap.LockBits( rect, ImageLockMode.ReadWrite, bitmap.PixelFormat );
               int stride = srcData.Stride;
               long buffer = srcData.Scan0.ToInt64();
               System.IntPtr pIn = new System.IntPtr( buffer );
               ColorPalette p = bitmap.Palette;

               long tmp = buffer;

               for ( int y = 0; y < bitmap.Height; y++ )
               {
                  pIn = new System.IntPtr( buffer + y * stride );
                  tmp = pIn.ToInt64();

                  for ( int x = 0; x < bitmap.Width; x++ )
                  {
                     pIn = new System.IntPtr( tmp );
                     Color pixelColor;

                     // Get raw byte from buffer
                     byte currPixel = Marshal.ReadByte( pIn );
                     if ( currPixel < p.Entries.Length )
                     {
                        pixelColor = p.Entries[ currPixel ];
                        if ( pixelColor.A == 0 && transpClr == Color.Empty )
                           transpClr = pixelColor;
                     }
                     else
                     {
                        // try to find a transparent color
                        if ( transpClr != Color.Empty )
                           pixelColor = Color.FromArgb( transpClr.R, transpClr.G, transpClr.B );
                        else
                           pixelColor = Color.White;
                     }

                     WritePixel( _res, pixelColor, grayscale );

                     tmp++;
                  }
               }

               bitmap.UnlockBits( srcData );
               srcData = null;

               result = _res.ToArray();
            }
         }

         return result;
      }

      /// <summary>
      /// Reads 3-byte Rgb24 structures in the B, G, R memory order of 24bpp bitmaps and writes them
      /// as R, G, B bytes or as gray.
      /// </summary>
      static byte[] Read24bppPixels( Bitmap bitmap, bool grayscale )
      {
         byte[] result = null;

         using ( MemoryStream _res = new MemoryStream() )
         {
            if ( bitmap.PixelFormat == PixelFormat.Format24bppRgb )
            {
               Type pType = typeof( Rgb24 );
               Rectangle rect = new Rectangle( 0, 0, bitmap.Width, bitmap.Height );
               BitmapData srcData = bitmap.LockBits( rect, ImageLockMode.ReadWrite, bitmap.PixelFormat );
               int stride = srcData.Stride;
               long buffer = srcData.Scan0.ToInt64();
               System.IntPtr pIn = new System.IntPtr( buffer );
               int len = Marshal.SizeOf( pType );

               long tmp = buffer;

               for ( int y = 0; y < bitmap.Height; y++ )
               {
                  pIn = new System.IntPtr( buffer + y * stride );
                  tmp = pIn.ToInt64();

                  for ( int x = 0; x < bitmap.Width; x++ )
                  {
                     Rgb24 rgbData = ( Rgb24 ) Marshal.PtrToStructure( pIn, pType );
                     WritePixel( _res, rgbData, grayscale );

                     tmp += len;
                     pIn = new System.IntPtr( tmp );
                  }
               }

               bitmap.UnlockBits( srcData );
               srcData = null;

               result = _res.ToArray();
            }
         }

         return result;
      }

      /// <summary>
      /// Expands a little-endian RGB555 pixel into 8-bit channels. BitArray numbers bits from the
      /// lowest bit of the first byte, so bits 0-4 are blue, 5-9 green and 10-14 red; the loop
      /// bound skips bit 15. Each 5-bit field lands in bits 3-7 of its output byte, which
      /// multiplies it by 8. Example: a blue field of 31 gives Blue 248. The ref pointer is left on
      /// the second byte.
      /// </summary>
      static Rgb24 ReadRgb555( ref IntPtr pixel )
      {
         Rgb24 rgbData;

         byte b1 = Marshal.ReadByte( pixel );
         long tmp = pixel.ToInt64();
         tmp += 1;
         pixel = new System.IntPtr( tmp );
         byte b2 = Marshal.ReadByte( pixel );
         BitArray ba = new BitArray( new byte[] { b1, b2 } );

         BitArray ba1 = new BitArray( 24 );
         int j = 0;
         for ( int ib = 0, i = ba.Length - 1; ib < i; ib++ )
         {
            switch ( ib )
            {
               case 0:
               case 5:
               case 10:
                  j += 3;
                  break;
            }

            ba1[ j ] = ba[ ib ];
            j++;
         }

         byte[] clrBytes = new byte[ 3 ];
         ba1.CopyTo( clrBytes, 0 );
         rgbData.Blue = clrBytes[ 0 ];
         rgbData.Green = clrBytes[ 1 ];
         rgbData.Red = clrBytes[ 2 ];

         return rgbData;
      }

      /// <summary>
      /// Reads each pixel as Bgra32, the in-memory byte order of 32bpp GDI+ bitmaps, and drops
      /// alpha when writing. For Format32bppPArgb the colour channels are written as stored, still
      /// premultiplied.
      /// </summary>
      static byte[] Read32bppPixels( Bitmap bitmap, bool grayscale )
      {
         byte[] result = null;

         using ( MemoryStream _res = new MemoryStream() )
         {
            if ( bitmap.PixelFormat == PixelFormat.Format32bppArgb || bitmap.PixelFormat == PixelFormat.Format32bppPArgb || bitmap.PixelFormat == PixelFormat.Format32bppRgb )
            {
               Rectangle rect = new Rectangle( 0, 0, bitmap.Width, bitmap.Height );
               BitmapData srcData = bitmap.LockBits( rect, ImageLockMode.ReadWrite, bitmap.PixelFormat );
               long buffer = srcData.Scan0.ToInt64();
               System.IntPtr pIn = new System.IntPtr( buffer );
               int len = Marshal.SizeOf( typeof( Bgra32 ) );

               long tmp = buffer;

               for ( int y = 0; y < bitmap.Height; y++ )
               {
                  pIn = new System.IntPtr( buffer + y * srcData.Stride );
                  tmp = pIn.ToInt64();

                  for ( int x = 0; x < bitmap.Width; x++ )
                  {
                     Bgra32 tmpColor = ( Bgra32 ) Marshal.PtrToStructure( pIn, typeof( Bgra32 ) );

                     WritePixel( _res, tmpColor, grayscale );

                     tmp += len;
                     pIn = new System.IntPtr( tmp );
                  }
               }

               bitmap.UnlockBits( srcData );
               srcData = null;

               _res.Position = 0;
               result = _res.ToArray();
            }
         }

         return result;
      }

      /// <summary>
      /// Packs the image pixels, row after row without padding, into R, G, B bytes or one gray byte
      /// per pixel, choosing a reader by pixel format. A Metafile is first rendered into a
      /// temporary Bitmap; any other image must be a Bitmap. For 48bpp and 64bpp images the output
      /// holds 16-bit values, two or six bytes per pixel. Other pixel formats throw
      /// ArgumentException.
      /// </summary>
      public static byte[] GetPixelBytes( Image image, bool grayscale )
      {
         Bitmap bmp = ( image is Metafile ) ? MetafileToBitmap( image as Metafile ) : image as Bitmap;
         byte[] result = null;

         switch ( bmp.PixelFormat )
         {
            case PixelFormat.Format1bppIndexed:
               result = Read1bppPixels( bmp, grayscale );
               break;
            case PixelFormat.Format4bppIndexed:
               result = Read4bppPixels( bmp, grayscale );
               break;
            case PixelFormat.Format8bppIndexed:
               result = Read8bppPixels( bmp, grayscale );
               break;
            case PixelFormat.Format48bppRgb:
            case PixelFormat.Format64bppArgb:
            case PixelFormat.Format64bppPArgb:
               result = Read48bppPixels( bmp, grayscale );
               break;
            case PixelFormat.Format24bppRgb:
               result = Read24bppPixels( bmp, grayscale );
               break;
            case PixelFormat.Format32bppRgb:
            case PixelFormat.Format32bppArgb:
            case PixelFormat.Format32bppPArgb:
               result = Read32bppPixels( bmp, grayscale );
               break;
            default:
               throw new ArgumentException( string.Format( A.EOQ.K(17926), bmp.PixelFormat.ToString() ) );
         }

         // Only the temporary bitmap made by MetafileToBitmap is disposed; a Bitmap passed in by
         // the caller is left alone.
         if ( image is Metafile )
            bmp.Dispose();

         return result;
      }

      /// <summary>
      /// Passes the metafile through a BMP in memory. The final new Bitmap copies the decoded
      /// image, so the stream and the intermediate image can be disposed. A null metafile throws a
      /// plain Exception.
      /// </summary>
      public static Bitmap MetafileToBitmap( Metafile metafile )
      {
         Bitmap result = null;

         if ( metafile == null )
            throw new Exception( A.EOQ.K(17989) );

         using ( MemoryStream ms = new MemoryStream() )
         {
            metafile.Save( ms, System.Drawing.Imaging.ImageFormat.Bmp );
            using ( Image streamImage = Image.FromStream( ms ) )
               result = new Bitmap( streamImage );
         }

         return result;
      }

      /// <summary>
      /// Draws the metafile into a 32bpp RGB bitmap sized for the DPI of GUQ.EV.Graphics: the DPI
      /// times the metafile size over its resolution. Example: 1000 units wide at 300 dpi with DpiX
      /// 96 gives 320 pixels.
      /// </summary>
      public static Bitmap RenderMetafile( Metafile metafile )
      {
         int wmfWidth = ( int ) ( GUQ.EV.Graphics.DpiX * metafile.Width / metafile.HorizontalResolution );
         int wmfHeight = ( int ) ( GUQ.EV.Graphics.DpiY * metafile.Height / metafile.VerticalResolution );
         Bitmap result = new Bitmap( wmfWidth, wmfHeight, PixelFormat.Format32bppRgb );

         using ( Graphics grBitmap = Graphics.FromImage( result ) )
         {
            grBitmap.DrawImage( metafile, 0, 0, wmfWidth, wmfHeight );
         }

         return result;
      }
      #endregion

      #region Helper methods
      /// <summary>
      /// Average of the three channels scaled to 0..1: white gives 1, black 0, and pure red 255 /
      /// 765 = 0.333.
      /// </summary>
      public static float GetBrightness( Color color )
      {
         return ( color.R + color.G + color.B ) / 765.0F;
      }

      /// <summary>
      /// Queries GDI in two steps. The first GetFontUnicodeRanges call, with a null buffer, returns
      /// the byte count of the whole glyph set. A buffer of that size is allocated, a header
      /// carrying its own size is written into it, and the second call fills it. Only the header is
      /// read back into the record, and the buffer is freed in finally.
      /// </summary>
      internal static GlyphSetRecord GetUnicodeRanges( IntPtr hdc )
      {
         IntPtr useHandle = IntPtr.Zero;
         int cb = 0;
         GlyphSetRecord record = null;

         try
         {
            new SecurityPermission( SecurityPermissionFlag.UnmanagedCode ).Assert();

            IntPtr buffer = IntPtr.Zero;

            int cbData = PdfHelpers.GetFontUnicodeRanges( hdc, buffer );
            // cb is the managed size of the four-int header struct and goes into the Size field of
            // the header.
            cb = Marshal.SizeOf( typeof( PdfHelpers.GlyphSetHeader ) );

            // AllocHGlobal is a heap allocation (equivalent in this case to malloc)
            useHandle = Marshal.AllocHGlobal( cbData );

            if ( useHandle != IntPtr.Zero )
            {
               record = new PdfHelpers.GlyphSetRecord();
               record.Header = new GlyphSetHeader( cb );

               Marshal.StructureToPtr( record.Header, useHandle, false );

               int wStatus = PdfHelpers.GetFontUnicodeRanges( hdc, useHandle );
               record.Header = ( GlyphSetHeader ) Marshal.PtrToStructure( useHandle, typeof( GlyphSetHeader ) );
            }

            CodeAccessPermission.RevertAssert();
         }
         finally
         {
            // FreeHGlobal releases the heap allocation (equivalent in this case to free)
            if ( useHandle != IntPtr.Zero ) Marshal.FreeHGlobal( useHandle );
         }

         return record;
      }

      /// <summary>
      /// Classifies the brush as flags. A linear gradient gives Gradient, and a path gradient gives
      /// Gradient plus RadialGradient. A hatch gives Pattern and a texture gives Texture. Every
      /// other non-null brush, SolidBrush included, gives Solid, and null gives None.
      /// </summary>
      public static BrushTypeEnum GetBrushType( Brush brush )
      {
         BrushTypeEnum res = BrushTypeEnum.None;

         if ( brush != null )
         {
            if ( brush is LinearGradientBrush )
               res = BrushTypeEnum.Gradient;
            else if ( brush is PathGradientBrush )
               res = BrushTypeEnum.Gradient | BrushTypeEnum.RadialGradient;
            else if ( brush is HatchBrush )
               res = BrushTypeEnum.Pattern;
            else if ( brush is TextureBrush )
               res = BrushTypeEnum.Texture;
            else
               res = BrushTypeEnum.Solid;
         }

         return res;
      }

      /// <summary>
      /// Assembles a hatch pattern description from fixed fragments: a stroke width of 1 / GUQ.LV,
      /// a dash fragment for the dashed styles, fill and stroke colours, a tile rectangle of the
      /// given size, and operators chosen by HatchStyle. Most operators are formatted with size and
      /// half of it. Styles without a case, and DottedGrid, use the same operators as Cross. A null
      /// brush throws ArgumentException.
      /// </summary>
      public static string GetHatchPattern( HatchBrush brush, float size )
      {
         if ( brush == null )
            throw new ArgumentException( A.EOQ.K(16557) );

         string _op = string.Format( A.EOQ.K(18034), size );
         string _stroke = string.Format( A.EOQ.K(18073), 1.0f / GUQ.LV );
         string _line = "";
         // GetBrushColor returns BackgroundColor for a HatchBrush, so the background is the fill
         // colour and the foreground is the stroke colour.
         string _hColors = string.Format( A.EOQ.K(18108), ColorToString( PdfHelpers.GetBrushColor( brush ), false ), ColorToString( brush.ForegroundColor, true ) );
         string _hRECT = string.Format( A.EOQ.K(18129), size );

         switch ( brush.HatchStyle )
         {
            case HatchStyle.Cross:
               _op = string.Format( A.EOQ.K(18168), size, size / 2 );
               break;
            case HatchStyle.DashedHorizontal:
               _line = A.EOQ.K(18257);
               _op = string.Format( A.EOQ.K(18280), size, size / 2 );
               break;
            case HatchStyle.Horizontal:
            case HatchStyle.LightHorizontal:
            case HatchStyle.DarkHorizontal:
               _op = string.Format( A.EOQ.K(18280), size, size / 2 );
               break;
            case HatchStyle.HorizontalBrick:
               // HorizontalBrick passes four values: size, half of size, size minus 3, and 3.
               _op = string.Format( A.EOQ.K(18327), size, size / 2, size - 3, 3 );
               break;
            case HatchStyle.DashedVertical:
               _line = A.EOQ.K(18257);
               _op = string.Format( A.EOQ.K(18531), size, size / 2 );
               break;
            case HatchStyle.Vertical:
            case HatchStyle.LightVertical:
            case HatchStyle.DarkVertical:
               _op = string.Format( A.EOQ.K(18531), size, size / 2 );
               break;
            case HatchStyle.LightUpwardDiagonal:
            case HatchStyle.DarkUpwardDiagonal:
               _op = string.Format( A.EOQ.K(18578), size, size / 2 );
               break;
            case HatchStyle.DashedUpwardDiagonal:
               _line = A.EOQ.K(18257);
               _op = string.Format( A.EOQ.K(18578), size, size / 2 );
               break;
            case HatchStyle.DashedDownwardDiagonal:
               _line = A.EOQ.K(18257);
               _op = string.Format( A.EOQ.K(18621), size, size / 2 );
               break;
            case HatchStyle.LightDownwardDiagonal:
            case HatchStyle.DarkDownwardDiagonal:
               _op = string.Format( A.EOQ.K(18662), size, size / 2 );
               break;
            case HatchStyle.BackwardDiagonal:
               _op = string.Format( A.EOQ.K(18705), size, size / 2 );
               break;
            case HatchStyle.ForwardDiagonal:
               _op = string.Format( A.EOQ.K(18662), size, size / 2 );
               break;
            case HatchStyle.DottedGrid:
               _op = string.Format( A.EOQ.K(18168), size, size / 2 );
               _line = A.EOQ.K(18748);
               break;
            case HatchStyle.DiagonalCross:
               _op = string.Format( A.EOQ.K(18771), size, size / 2 );
               break;
            case HatchStyle.Percent05:
               // Percent05 passes 0.4 and 0.6 of size, each followed by half of size; with size 10
               // these are 4, 5, 6 and 5.
               _op = string.Format( A.EOQ.K(18850), size * 0.4f, size / 2, size * 0.6f, size / 2 );
               break;
            default:
               _op = string.Format( A.EOQ.K(18168), size, size / 2 );
               break;
         }

         return A.EOQ.K(16345) + _stroke + _line + _hColors + _hRECT + _op + A.EOQ.K(16550);
      }

      /// <summary>
      /// Returns a copy of the points. Gives null for a null path or when reading PathPoints
      /// throws.
      /// </summary>
      public static PointF[] GetPathPoints( GraphicsPath path )
      {
         PointF[] result = null;
         if ( path == null )
            return result;

         try
         {
            result = path.PathPoints.Clone() as PointF[];
         }
         catch ( Exception )
         {
            result = null;
         }

         return result;
      }

      /// <summary>
      /// Returns a flattened clone that the caller owns, leaving the original unchanged. Gives null
      /// for a null path or on any failure.
      /// </summary>
      public static GraphicsPath FlattenPath( GraphicsPath path )
      {
         GraphicsPath result = null;
         if ( path == null )
            return result;

         try
         {
            result = path.Clone() as GraphicsPath;
            result.Flatten();
         }
         catch ( Exception )
         {
            result = null;
         }

         return result;
      }

      // scale parameter keeps the outline thickness independent of scaling
      public static string GetDashPattern( DashStyle style, float[] pattern, float offset, float scale )
      {
         string _strDash = A.EOQ.K(18901);

         // The predefined styles map to fixed strings that do not depend on pattern, offset or
         // scale; Solid and any style without a case share one string.
         switch ( style )
         {
            case DashStyle.Dash:
               _strDash = A.EOQ.K(18920);
               break;
            case DashStyle.Dot:
               _strDash = A.EOQ.K(18939);
               break;
            case DashStyle.DashDot:
               _strDash = A.EOQ.K(18958);
               break;
            case DashStyle.DashDotDot:
               _strDash = A.EOQ.K(18985);
               break;
            // Custom joins a prefix, each pattern entry times scale, a separator, then offset
            // times scale. All values use the invariant culture, so the decimal point is always a
            // period. Example: pattern {3, 1} with offset 0.5 and scale 2 writes 6, 2 and 1.
            case DashStyle.Custom:
               StringBuilder _strBuilder = new StringBuilder();
               _ = _strBuilder.Append( A.EOQ.K(14976) );
               foreach ( float pos in pattern )
                  _ = _strBuilder.AppendFormat( CultureInfo.InvariantCulture, A.EOQ.K(19020), pos * scale );
               _ = _strBuilder.Append( A.EOQ.K(19035) );
               _ = _strBuilder.AppendFormat( CultureInfo.InvariantCulture, A.EOQ.K(19040), offset * scale );
               _strDash = _strBuilder.ToString();
               break;
            case DashStyle.Solid:
               _strDash = A.EOQ.K(18901);
               break;
            default:
               _strDash = A.EOQ.K(18901);
               break;
         }

         return _strDash;
      }

      /// <summary>
      /// Smallest rectangle holding all the points, built from running minima and maxima that start
      /// at the first point. Example: (5, 2) and (1, 7) give left 1, top 2, width 4 and height 5.
      /// Null or empty input gives RectangleF.Empty; a single point gives a zero-size rectangle at
      /// that point.
      /// </summary>
      public static RectangleF GetPointsBounds( Point[] points )
      {
         RectangleF result = RectangleF.Empty;
         float left = 0, top = 0, right = 0, bottom = 0;

         if ( points == null )
            return result;
         if ( points.Length == 0 )
            return result;

         try
         {
            left = right = points[ 0 ].X;
            top = bottom = points[ 0 ].Y;

            foreach ( Point pt in points )
            {
               left = ( pt.X < left ) ? pt.X : left;
               top = ( pt.Y < top ) ? pt.Y : top;
               right = ( pt.X > right ) ? pt.X : right;
               bottom = ( pt.Y > bottom ) ? pt.Y : bottom;
            }

            result = RectangleF.FromLTRB( left, top, right, bottom );
         }
         catch ( Exception )
         {
            result = RectangleF.Empty;
         }

         return result;
      }

      /// <summary>
      /// Same as the Point overload, for PointF input.
      /// </summary>
      public static RectangleF GetPointsBounds( PointF[] points )
      {
         RectangleF result = RectangleF.Empty;
         float left = 0, top = 0, right = 0, bottom = 0;

         if ( points == null )
            return result;
         if ( points.Length == 0 )
            return result;

         try
         {
            left = right = points[ 0 ].X;
            top = bottom = points[ 0 ].Y;

            foreach ( PointF pt in points )
            {
               left = ( pt.X < left ) ? pt.X : left;
               top = ( pt.Y < top ) ? pt.Y : top;
               right = ( pt.X > right ) ? pt.X : right;
               bottom = ( pt.Y > bottom ) ? pt.Y : bottom;
            }

            result = RectangleF.FromLTRB( left, top, right, bottom );
         }
         catch ( Exception )
         {
            result = RectangleF.Empty;
         }

         return result;
      }

      /// <summary>
      /// Keeps only the low 8 bits of each char, one byte per char: U+00E9 becomes 0xE9, while
      /// U+0100 becomes 0x00. Only chars below U+0100 keep their value.
      /// </summary>
      public static byte[] GetRawBytes( string text )
      {
         if ( text == null )
            throw new ArgumentNullException( A.EOQ.K(16334) );

         byte[] _bytes = new byte[ text.Length ];

         for ( int _i = 0, i = text.Length; _i < i; _i++ )
            _bytes[ _i ] = ( byte ) text[ _i ];

         return _bytes;
      }

      /// <summary>
      /// Puts a backslash before each opening parenthesis, closing parenthesis and backslash, the
      /// characters with special meaning inside a parenthesised literal string: a(b) becomes
      /// a\(b\). Null and empty text are returned as they are.
      /// </summary>
      public static string EscapeText( string text )
      {
         StringBuilder _strBuilder = new StringBuilder();
         if ( text == null )
            return text;
         if ( text == string.Empty )
            return text;

         foreach ( char nIndex in text )
         {
            switch ( nIndex )
            {
               case '(':
               case ')':
               case '\\':
                  _ = _strBuilder.Append( '\\' ).Append( nIndex );
                  break;
               default:
                  _ = _strBuilder.Append( nIndex );
                  break;
            }
         }

         return _strBuilder.ToString();
      }

      /// <summary>
      /// Scales both corners about the origin, so position and size both scale: (10, 20, 50, 30) at
      /// scale 2 becomes (20, 40, 100, 60). The matrix is disposed in finally.
      /// </summary>
      public static RectangleF ScaleRectangle( float scale, RectangleF rect )
      {
         PointF[] pts = null;
         Matrix _transform = new Matrix();

         try
         {
            _transform.Scale( scale, scale );
            pts = new PointF[] { new PointF( rect.Left, rect.Top ), new PointF( rect.Right, rect.Bottom ) };
            _transform.TransformPoints( pts );
         }
         finally
         {
            if ( _transform != null )
               _transform.Dispose();
         }

         return RectangleF.FromLTRB( pts[ 0 ].X, pts[ 0 ].Y, pts[ 1 ].X, pts[ 1 ].Y );
      }

      /// <summary>
      /// Scales by the factor GetUnitScale gives for the two units; for example, Inch to Point
      /// multiplies position and size by 72.
      /// </summary>
      public static RectangleF ScaleRectangle( GraphicsUnit fromUnit, GraphicsUnit toUnit, RectangleF rect )
      {
         return ScaleRectangle( GetUnitScale( fromUnit, toUnit ), rect );
      }

      public static Image CreateHatchImage( Brush brush, GraphicsPath path, float scale )
      {
         return CreateHatchImage( brush, path, scale, 0 );
      }

      /// <summary>
      /// Renders the hatch brush into a new bitmap. It covers either the path bounds at the given
      /// scale or, when tileSize is non-zero, a square tile of tileSize pixels. Returns null for
      /// brushes that are not hatch brushes. At the end every pure black pixel becomes transparent,
      /// including pixels drawn in a black hatch colour.
      /// </summary>
      public static Image CreateHatchImage( Brush brush, GraphicsPath path, float scale, float tileSize )
      {
         Image result = null;
         RectangleF bounds = RectangleF.Empty;
         RectangleF relBounds = RectangleF.Empty;
         Region region = null;

         if ( ( brush is HatchBrush ) == false )
            return result;

         GraphicsPath grPath = null;
         if ( tileSize != 0 )
         {
            relBounds = new RectangleF( 0, 0, tileSize, tileSize );
            // Example: tileSize 16 at scale 2 gives an 8x8 world rectangle, which the transform
            // below maps back onto the 16x16 bitmap.
            bounds = ScaleRectangle( ( 1.0f / scale ), relBounds );
            grPath = new GraphicsPath();
            grPath.AddRectangle( bounds );
         }
         else
            grPath = path.Clone() as GraphicsPath;

         using ( Matrix m = new Matrix() )
         {
            bounds = grPath.GetBounds();
            relBounds = ScaleRectangle( scale, bounds );
            region = new Region( grPath );
            // Sizes are truncated to whole pixels.
            result = new Bitmap( ( tileSize == 0 ) ? ( int ) relBounds.Width : ( int ) tileSize, ( tileSize == 0 ) ? ( int ) relBounds.Height : ( int ) tileSize );
            using ( Graphics g = Graphics.FromImage( result ) )
            {
               // Matrix.Scale and Matrix.Translate both prepend by default, so points are
               // translated first and then scaled: a point p maps to (p minus the top-left of
               // bounds) × scale, putting the top-left of the path at the bitmap origin.
               m.Scale( scale, scale );
               m.Translate( -bounds.Left, -bounds.Top );
               region.Transform( m );
               grPath.Transform( m );
               g.FillPath( brush, grPath );
            }
         }
         if ( grPath != null )
            grPath.Dispose();
         ( result as Bitmap ).MakeTransparent( Color.Black );

         return result;
      }

      /// <summary>
      /// Builds a key from the ARGB values of both colours and the upper-cased style name, so hatch
      /// brushes with equal colours and style give equal keys. Null brushes and other brush types
      /// give an empty string.
      /// </summary>
      public static string GetHatchKey( Brush brush )
      {
         string _strBrush = "";
         HatchBrush hatchBrush = null;

         if ( brush == null )
            return _strBrush;

         if ( ( brush is HatchBrush ) == false )
            return _strBrush;

         hatchBrush = brush as HatchBrush;
         _strBrush = string.Format( A.EOQ.K(19061), hatchBrush.ForegroundColor.ToArgb(), hatchBrush.BackgroundColor.ToArgb(), hatchBrush.HatchStyle.ToString().ToUpper() );

         return _strBrush;
      }

      /// <summary>
      /// Rebuilds each known brush type from its defining properties; a path gradient uses its own
      /// Clone. Any exception, including the ones thrown for a null or unknown brush, makes the
      /// method return the brush it was given, so a null brush returns null.
      /// </summary>
      public static Brush CloneBrush( Brush brush )
      {
         Brush res = null;
         try
         {
            if ( brush == null )
               throw new NullReferenceException( A.EOQ.K(19092) );

            if ( brush is SolidBrush )
               res = new SolidBrush( ( brush as SolidBrush ).Color );
            else if ( brush is LinearGradientBrush )
            {
               // The new brush starts with black and white at angle 0 as its initial colours. It
               // then takes the wrap mode, a copy of the transform and the linear colours of the
               // source. Interpolation colours are copied only when there are at most two.
               res = new LinearGradientBrush( ( brush as LinearGradientBrush ).Rectangle, Color.Black, Color.White, 0f );
               ( res as LinearGradientBrush ).WrapMode = ( brush as LinearGradientBrush ).WrapMode;
               ( res as LinearGradientBrush ).Transform = ( brush as LinearGradientBrush ).Transform.Clone() as Matrix;
               ( res as LinearGradientBrush ).LinearColors = ( brush as LinearGradientBrush ).LinearColors;

               if ( HasInterpolationColors( brush ) )
               {
                  if ( ( brush as LinearGradientBrush ).InterpolationColors.Colors.Length <= 2 )
                     ( res as LinearGradientBrush ).InterpolationColors = ( brush as LinearGradientBrush ).InterpolationColors;
               }
            }
            else if ( brush is HatchBrush )
               res = new HatchBrush( ( brush as HatchBrush ).HatchStyle, ( brush as HatchBrush ).ForegroundColor, ( brush as HatchBrush ).BackgroundColor );
            else if ( brush is PathGradientBrush )
               res = ( brush as PathGradientBrush ).Clone() as Brush;
            else if ( brush is TextureBrush )
               res = new TextureBrush( ( brush as TextureBrush ).Image, ( brush as TextureBrush ).WrapMode );
            else
               throw new ArgumentException( A.EOQ.K(19147) );
         }
         catch ( Exception )
         {
            res = brush;
         }

         return res;
      }

      public static bool HasInterpolationColors( Brush brush )
      {
         bool res = false;
         try
         {
            if ( brush is LinearGradientBrush )
               res = ( ( LinearGradientBrush ) brush ).InterpolationColors != null;
         }
         catch ( Exception )
         {
            res = false;
         }

         return res;
      }

      /// <summary>
      /// Computes the same angle as GetGradientInfo, from the transformed horizontal vector across
      /// the brush rectangle, folded into 0..360 but not snapped to multiples of 90. Other brush
      /// types and any failure give 0.
      /// </summary>
      public static float GetGradientAngle( Brush brush )
      {
         float angle, radius = 0;
         angle = radius = 0;
         Matrix _matrix = null;
         LinearGradientBrush grb = null;
         RectangleF bounds = RectangleF.Empty;
         PointF centerPt, rightPt;
         centerPt = rightPt = PointF.Empty;
         PointF[] pts = null;

         if ( ( brush is LinearGradientBrush ) == false )
            return angle;

         try
         {
            grb = brush as LinearGradientBrush;
            _matrix = ( grb.Transform == null ) ? null : grb.Transform.Clone() as Matrix;

            if ( _matrix != null )
            {
               bounds = grb.Rectangle;
               centerPt = new PointF( bounds.X + bounds.Width / 2, bounds.Y + bounds.Height / 2 );
               rightPt = new PointF( bounds.X + bounds.Width, bounds.Y + bounds.Height / 2 );
               pts = new PointF[] { centerPt, rightPt };

               _matrix.TransformVectors( pts );
               IxvoTran.Geometry.Geometry2D.Convert.CartesianToPolar( pts[ 0 ], pts[ 1 ], ref angle, ref radius );
               angle = ( angle < 0 ) ? 360 - Math.Abs( angle ) : angle;
            }
         }
         catch ( Exception )
         {
            angle = 0;
         }

         return angle;
      }

      /// <summary>
      /// A region made of a single rectangle becomes that rectangle, and a region less than one
      /// unit wide or high becomes its bounds. Otherwise the outline is sampled on a steps-by-steps
      /// grid. The first pass walks rows top to bottom and keeps the leftmost visible sample; the
      /// second walks back up from the bottom edge and keeps the rightmost. These points form one
      /// closed polygon, so holes and gaps between the edges are filled in.
      /// </summary>
      public static GraphicsPath RegionToPath( Region region, Graphics graphics, float steps )
      {
         // The scans are taken through graphics.Transform, so the single-rectangle test applies to
         // the transformed region.
         RectangleF[] scans = region.GetRegionScans( graphics.Transform );

         if ( scans.Length == 1 )
         {
            GraphicsPath patha = new GraphicsPath();
            patha.AddRectangle( scans[ 0 ] );
            return patha;
         }

         RectangleF regionBounds = region.GetBounds( graphics );

         if ( regionBounds.Width < 1.0f || regionBounds.Height < 1.0f )
         {
            GraphicsPath pathb = new GraphicsPath();
            pathb.AddRectangle( regionBounds );
            return pathb;
         }

         PointF checkPoint = PointF.Empty;

         ArrayList pathPoints = new ArrayList();
         float width = 0, height = 0;
         using ( GraphicsPath path = new GraphicsPath() )
         {
            // Example: steps 10 over 100x50 bounds samples every 10 units across and every 5 units
            // down; a row with no visible sample adds no point.
            for ( height = 0; height < regionBounds.Height; height += regionBounds.Height / steps )
            {
               for ( width = 0; width < regionBounds.Width; width += regionBounds.Width / steps )
               {
                  checkPoint = regionBounds.Location;

                  checkPoint.X += width;
                  checkPoint.Y += height;

                  if ( region.IsVisible( checkPoint ) )
                  {
                     pathPoints.Add( checkPoint );
                     break;
                  }
               }
               width = 0;
            }

            width = regionBounds.Width;
            height = regionBounds.Height;

            for ( ; height > 0; height -= regionBounds.Height / steps )
            {
               for ( ; width > 0; width -= regionBounds.Width / steps )
               {
                  checkPoint = regionBounds.Location;

                  checkPoint.X += width;
                  checkPoint.Y += height;

                  if ( region.IsVisible( checkPoint ) )
                  {
                     pathPoints.Add( checkPoint );
                     break;
                  }
               }
               width = regionBounds.Width;
            }

            path.StartFigure();
            path.AddLines( pathPoints.ToArray( typeof( PointF ) ) as PointF[] );
            path.CloseFigure();
            // The polygon is transformed by graphics.Transform only at this step. A clone is
            // returned because path is disposed when the using block ends.
            path.Transform( graphics.Transform );
            return path.Clone() as GraphicsPath;
         }
      }

      /// <summary>
      /// Returns GUQ.PV without detection when GUQ.FV is false or GUQ.QN is true. Otherwise it runs
      /// DetectEncoding and stores the result in GUQ.UV before returning it.
      /// </summary>
      public static System.Text.Encoding GetTextEncoding( string text, Font font )
      {
         if ( GUQ.FV == false )
            return GUQ.PV;
         if ( GUQ.QN )
            return GUQ.PV;
         GUQ.UV = DetectEncoding( text, font );
         return GUQ.UV;
      }

      /// <summary>
      /// Takes the first encoding proposed by MultilangTools.DetectOutgoingEncodings. When the
      /// font's GDI charset is in CharSetCodePages, a proposed encoding with the mapped code page
      /// wins instead. No proposal falls back to ASCII. The result must be single-byte or belong to
      /// one of four groups of multibyte code pages; anything else is replaced by GUQ.PV, or throws
      /// ArgumentException when that is null.
      /// </summary>
      public static System.Text.Encoding DetectEncoding( string text, Font font )
      {
         bool isValid = false;
         Encoding retVal = null;
         System.Text.Encoding[] detectedEncodings = null;

         detectedEncodings = MultilangTools.DetectOutgoingEncodings( text );
         retVal = ( detectedEncodings.Length == 0 ) ? null : detectedEncodings[ 0 ];

         // Example: a font with GdiCharSet 128 maps to code page 932, so a detected 932 encoding
         // is chosen even when it is not listed first.
         if ( CharSetCodePages.ContainsKey( font.GdiCharSet ) )
         {
            foreach ( System.Text.Encoding enc in detectedEncodings )
            {
               if ( enc.CodePage == CharSetCodePages[ font.GdiCharSet ] )
               {
                  retVal = enc;
                  break;
               }
            }
         }

         retVal = ( retVal == null ) ? System.Text.Encoding.ASCII : retVal;

         switch ( retVal.CodePage )
         {
            case 936: case 10008: case 20936: case 50227:
               isValid = true;
               break;
            case 950: case 10002: case 20000: case 20002:
               isValid = true;
               break;
            case 949: case 1361: case 10003: case 20833:
               isValid = true;
               break;
            case 932: case 10001: case 50220: case 50221: case 50222: case 51932:
               isValid = true;
               break;
            default:
               if ( retVal.IsSingleByte )
                  isValid = true;
               break;
         }

         if ( isValid == false )
         {
            if ( GUQ.PV != null )
               retVal = GUQ.PV;
            else
               throw new ArgumentException( string.Format( A.EOQ.K(9468), retVal.CodePage ) );
         }

         return retVal;
      }

      /// <summary>
      /// Fills only the calling thread's FontRecordsCache, and only when GUQ.QN is true. The file
      /// named by GUQ.VN must exist, or FileNotFoundException is thrown; ReIndex runs right after
      /// reading.
      /// </summary>
      public static void LoadFontRecords()
      {
         if ( GUQ.QN == true )
         {
            if ( File.Exists( GUQ.VN ) == false )
               throw new FileNotFoundException( A.EOQ.K(19222) );

            FontRecordsCache = ReadFontRecords();
            FontRecordsCache.ReIndex();
         }
      }

      /// <summary>
      /// Measures every installed font family through GDI. Each font is created in the regular
      /// style at 72000 / DpiX points, which is 1000 pixels per em at that DPI (750 points at 96
      /// dpi), so widths from GetCharWidth32 read as thousandths of an em. Each record holds the
      /// name, the first and last char codes, the per-char widths, and the average and maximum
      /// widths.
      /// </summary>
      public static FontRecords CollectFontRecords()
      {
         FontRecords result = new FontRecords();
         PdfHelpers.OutlineTextMetric m;
         m = new PdfHelpers.OutlineTextMetric();

         InstalledFontCollection ifc = new InstalledFontCollection();

         foreach ( FontFamily ff in ifc.Families )
         {
            IntPtr hdc = IntPtr.Zero;
            IntPtr hfont = IntPtr.Zero;
            IntPtr holdobj = IntPtr.Zero;
            int[] widths = null;
            // 212 is written into Size and is also passed as the buffer size; both must agree with
            // the layout of OutlineTextMetric.
            m.Size = 212;

            try
            {
               using ( Font _font = new Font( ff.GetName( 0 ), 72000.0f / GUQ.EV.Graphics.DpiX, FontStyle.Regular, GraphicsUnit.Point ) )
               {
                  hdc = GUQ.EV.Graphics.GetHdc();
                  hfont = _font.ToHfont();
                  holdobj = PdfHelpers.SelectObject( hdc, hfont );

                  if ( PdfHelpers.GetOutlineTextMetrics( hdc, 212, ref m ) != 0 )
                  {
                     // One width per char code from FirstChar to LastChar inclusive, so 32 to 255
                     // gives 224 entries. widths stays null when the metrics query fails.
                     widths = new int[ m.TextMetrics.LastChar - m.TextMetrics.FirstChar + 1 ];
                     PdfHelpers.GetCharWidth32( hdc, m.TextMetrics.FirstChar, m.TextMetrics.LastChar, widths );
                  }

                  // The old object is selected back before DeleteObject, so the font is no longer
                  // in use by the DC when it is deleted. The HDC is released before the next
                  // family.
                  IntPtr _dummy = PdfHelpers.SelectObject( hdc, holdobj );
                  int _dummy2 = PdfHelpers.DeleteObject( hfont );
                  GUQ.EV.ReleaseHdc( hdc );
               }
            }
            catch ( System.Exception )
            {
               continue; // do not add fonts with names that cannot be queried
            }

            int index = result.AddItem( new FontRecord( ff.GetName( 0 ), ( int ) m.TextMetrics.FirstChar, ( int ) m.TextMetrics.LastChar, widths, m.TextMetrics.AveCharWidth, m.TextMetrics.MaxCharWidth ) );
         }

         return result;
      }

      /// <summary>
      /// Collects the records at call time and writes them as XML to path with XmlSerializer;
      /// ReadFontRecords reads this format back.
      /// </summary>
      public static void SaveFontRecords( string path )
      {
         FontRecords fr = CollectFontRecords();
         using ( TextWriter tw = new StreamWriter( path ) )
         {
            System.Xml.Serialization.XmlSerializer srlzer = new System.Xml.Serialization.XmlSerializer( typeof( FontRecords ) );
            srlzer.Serialize( tw, fr );
            tw.Close();
         }
      }

      /// <summary>
      /// Deserialises the records from the file named by GUQ.VN. DTD processing is prohibited and
      /// no resolver is set, so a file that contains a DTD throws XmlException instead of being
      /// expanded.
      /// </summary>
      public static FontRecords ReadFontRecords()
      {
         FontRecords result = null;

         TextReader tr = new StreamReader( GUQ.VN );

         try
         {
            System.Xml.Serialization.XmlSerializer srlzer = new System.Xml.Serialization.XmlSerializer( typeof( FontRecords ) );
            XmlReaderSettings settings = new XmlReaderSettings { DtdProcessing = DtdProcessing.Prohibit, XmlResolver = null };
            using ( XmlReader xr = XmlReader.Create( tr, settings ) )
               result = ( FontRecords ) srlzer.Deserialize( xr );
            tr.Close();
         }
         finally
         {
            if ( tr != null )
               tr.Dispose();
         }

         return result;
      }
      #endregion
      #region compression helpers
      /// <summary>
      /// Reads into buffer in pieces of at most 100 bytes until Read returns 0. When the buffer is
      /// full, the requested count becomes 0 and Read returns 0, which ends the loop, so any data
      /// beyond buffer.Length stays in the stream. Returns the number of bytes stored.
      /// </summary>
      public static int ReadAll( Stream stream, byte[] buffer )
      {
         int _offset = 0;
         int _totalCount = 0;

         while ( true )
         {
            int _count = stream.Read( buffer, _offset, Math.Min( 100, buffer.Length - _offset ) );
            if ( _count == 0 )
               break;

            _offset += _count;
            _totalCount += _count;
         }

         return _totalCount;
      }

      // source stream, target stream
      public static void CopyStream( Stream source, Stream target )
      {
         // Copies in 32 KB chunks until Read returns 0, without resetting the position of either
         // stream.
         byte[] buffer = new byte[ 32768 ];
         int read;
         while ( ( read = source.Read( buffer, 0, buffer.Length ) ) > 0 )
         {
            target.Write( buffer, 0, read );
         }
      }

      /// <summary>
      /// Decodes zlib data. DeflateStream reads raw deflate with no zlib wrapper, so the two header
      /// bytes are read off first. The four-byte Adler-32 trailer comes after the end of the
      /// deflate data and is not verified.
      /// </summary>
      public static byte[] Inflate( byte[] data )
      {
         using ( MemoryStream output = new MemoryStream() )
         {
            using ( MemoryStream ms = new MemoryStream( data ) )
            {
               // skip the zlib header
               int dummy = ms.ReadByte();
               int dummy2 = ms.ReadByte();

               using ( DeflateStream ls = new DeflateStream( ms, CompressionMode.Decompress ) )
               {
                  CopyStream( ls, output );
                  // ToArray runs inside the using blocks, after CopyStream has drained the
                  // decompressor.
                  return output.ToArray();
               }
            }
         }
      }

      /// <summary>
      /// Produces zlib data: the header bytes 0x78 0x9C, then the deflate stream, then the Adler-32
      /// of the uncompressed data, most significant byte first. 0x789C is 30876 = 31 × 996, which
      /// meets the header check rule of RFC 1950.
      /// </summary>
      public static byte[] Deflate( byte[] data )
      {
         using ( MemoryStream output = new MemoryStream() )
         {
            // zlib header
            output.WriteByte( 120 );
            output.WriteByte( 156 );

            // leaveOpen true keeps output usable after the DeflateStream is disposed. Disposing it
            // flushes the final deflate block, which must happen before the checksum is appended.
            using ( DeflateStream ls = new DeflateStream( output, CompressionMode.Compress, true ) )
            {
               ls.Write( data, 0, data.Length );
            }

            // Example: for empty data the checksum is 1, written as 00 00 00 01.
            uint _adler = Adler32.Compute( data );
            output.WriteByte( ( byte ) ( _adler >> 24 ) );
            output.WriteByte( ( byte ) ( _adler >> 16 ) );
            output.WriteByte( ( byte ) ( _adler >> 8 ) );
            output.WriteByte( ( byte ) ( _adler & 255 ) );

            return output.ToArray();
         }
      }

      public static byte[] Compress( byte[] data )
      {
         return Compress( data, true );
      }

      /// <summary>
      /// compress true deflates and false inflates; the one-argument overload always deflates.
      /// </summary>
      public static byte[] Compress( byte[] data, bool compress )
      {
         if ( compress )
            return Deflate( data );
         else
            return Inflate( data );
      }
      #endregion
      /// <summary>
      /// Four ints in declaration order, matching the Win32 RECT layout embedded in
      /// OutlineTextMetric.
      /// </summary>
      internal struct NativeRect
      {
         public int Left;
         public int Top;
         public int Right;
         public int Bottom;

         public NativeRect( int left, int top, int right, int bottom )
         {
            this.Left = left;
            this.Top = top;
            this.Right = right;
            this.Bottom = bottom;
         }

         public int Width
         {
            get { return Right - Left; }
         }

         public int Height
         {
            get { return Bottom - Top; }
         }

         public Point TopLeft
         {
            get { return new Point( Left, Top ); }
         }

         public Size Size
         {
            get { return new Size( Width, Height ); }
         }

         public override string ToString()
         {
            return string.Format( A.EOQ.K(19589), TopLeft, Size );
         }

         /// <summary>
         /// The conversions keep the edges as they are. Width and Height are right minus left and
         /// bottom minus top, so they become negative when the edges are swapped.
         /// </summary>
         public static implicit operator Rectangle( NativeRect rect )
         {
            return Rectangle.FromLTRB(
               rect.Left, rect.Top,
               rect.Right, rect.Bottom
            );
         }

         public static implicit operator RectangleF( NativeRect rect )
         {
            return RectangleF.FromLTRB(
               rect.Left, rect.Top,
               rect.Right, rect.Bottom
            );
         }

         public static implicit operator Size( NativeRect rect )
         {
            return new Size(
                rect.Right - rect.Left,
                rect.Bottom - rect.Top
            );
         }

         public static implicit operator NativeRect( Rectangle rect )
         {
            return new NativeRect()
            {
               Left = rect.Left,
               Right = rect.Right,
               Top = rect.Top,
               Bottom = rect.Bottom
            };
         }
      }

      internal struct NativePoint
      {
         public int X;
         public int Y;

         public NativePoint( int x, int y )
         {
            this.X = x;
            this.Y = y;
         }

         /// <summary>
         /// Splits a packed 32-bit value: X is the low 16 bits read as unsigned, and Y is the high
         /// 16 bits with the sign kept by the arithmetic shift. Example: 0xFFFF0010 as an int gives
         /// X 16 and Y -1, while -1 gives X 65535 and Y -1.
         /// </summary>
         public NativePoint( int packed )
         {
            this.X = packed & 0xFFFF;
            this.Y = packed >> 16;
         }

         public static implicit operator Point( NativePoint point )
         {
            return new Point( point.X, point.Y );
         }

         public static implicit operator PointF( NativePoint point )
         {
            return new PointF( point.X, point.Y );
         }

         public static implicit operator NativePoint( Point point )
         {
            return new NativePoint( point.X, point.Y );
         }
      }
      // header of the GLYPHSET structure filled by GetFontUnicodeRanges
      [StructLayout( LayoutKind.Sequential, CharSet = CharSet.Unicode )]
      internal struct GlyphSetHeader
      {
         internal int Size;	// size of the structure
         internal int Accel;	// flags
         internal int GlyphsSupported;	// number of supported glyphs
         internal int RangeCount;	// number of Unicode ranges

         internal GlyphSetHeader( int size )
         {
            this.Size = size;
            this.Accel = 0;
            this.GlyphsSupported = 0;
            this.RangeCount = 0;
         }
      }

      internal sealed class GlyphSetRecord
      {
         // the header followed by the Unicode ranges of the font
         internal GlyphSetHeader Header;
         internal WcRange[] Ranges;
      }

      /// <summary>
      /// Adler-32 as used in the zlib trailer: a starts at 1 and b at 0, both reduced modulo 65521,
      /// the largest prime below 65536. The result puts b in the high half and a in the low half.
      /// Example: the single byte 97 gives a = 98 and b = 98, so 0x00620062.
      /// </summary>
      private static class Adler32
      {
         private const uint Modulus = 65521;

         public static uint Compute( byte[] data )
         {
            uint a = 1, b = 0;
            foreach ( byte val in data )
            {
               a = ( a + val ) % Adler32.Modulus;
               b = ( b + a ) % Adler32.Modulus;
            }
            return ( b << 16 ) | a;
         }
      }

      /// <summary>
      /// ABC widths from GetCharABCWidths: A and C are the spacing before and after the glyph, and
      /// B is its black-box width; their sum is the advance.
      /// </summary>
      internal struct AbcWidth
      {
         public int A;
         public int B;
         public int C;
      }

      /// <summary>
      /// Layout of the GDI glyph metrics filled by GetGlyphOutline: black-box size, origin of the
      /// box, and the advance to the next cell.
      /// </summary>
      public struct GlyphMetrics
      {
         public int BlackBoxX;
         public int BlackBoxY;
         [MarshalAs( UnmanagedType.Struct )]
         public NativePoint GlyphOrigin;
         public short CellIncX;
         public short CellIncY;
      }

      /// <summary>
      /// Field order and sizes must match what GetOutlineTextMetrics writes for the 212-byte size
      /// that CollectFontRecords passes; reordering or resizing a field shifts every field after
      /// it.
      /// </summary>
      internal struct OutlineTextMetric
      {
         public uint Size;
         public TextMetric TextMetrics;
         public byte Filler;
         public Panose PanoseNumber;
         public uint Selection;
         public uint Type;
         public int CharSlopeRise;
         public int CharSlopeRun;
         public int ItalicAngle;
         public uint EmSquare;
         public int Ascent;
         public int Descent;
         public uint LineGap;
         public uint CapEmHeight;
         public uint XHeight;
         public NativeRect FontBox;
         public int MacAscent;
         public int MacDescent;
         public uint MacLineGap;
         public uint MinimumPpem;
         public NativePoint SubscriptSize;
         public NativePoint SubscriptOffset;
         public NativePoint SuperscriptSize;
         public NativePoint SuperscriptOffset;
         public uint StrikeoutSize;
         public int StrikeoutPosition;
         public int UnderscoreSize;
         public int UnderscorePosition;
         public IntPtr FamilyName;
         public IntPtr FaceName;
         public IntPtr StyleName;
         public IntPtr FullName;
      }

      /// <summary>
      /// Ten bytes, one per PANOSE classification digit, in the order GDI stores them.
      /// </summary>
      internal struct Panose
      {
         public byte FamilyType;
         public byte SerifStyle;
         public byte Weight;
         public byte Proportion;
         public byte Contrast;
         public byte StrokeVariation;
         public byte ArmStyle;
         public byte Letterform;
         public byte Midline;
         public byte XHeight;
      }

      /// <summary>
      /// One Unicode range: its first code point and its glyph count. The ranges follow the header
      /// in the glyph-set buffer.
      /// </summary>
      [StructLayout( LayoutKind.Sequential, CharSet = CharSet.Unicode )]
      internal struct WcRange
      {
         internal char Low;
         internal short GlyphCount;
      }

      /// <summary>
      /// FirstChar through CharSet are byte-sized, the ANSI text-metric layout; CollectFontRecords
      /// sizes its width array from FirstChar and LastChar.
      /// </summary>
      internal struct TextMetric
      {
         public int Height;
         public int Ascent;
         public int Descent;
         public int InternalLeading;
         public int ExternalLeading;
         public int AveCharWidth;
         public int MaxCharWidth;
         public int Weight;
         public int Overhang;
         public int DigitizedAspectX;
         public int DigitizedAspectY;
         public byte FirstChar;
         public byte LastChar;
         public byte DefaultChar;
         public byte BreakChar;
         public byte Italic;
         public byte Underlined;
         public byte StruckOut;
         public byte PitchAndFamily;
         public byte CharSet;
      }

      /// <summary>
      /// Three 16-bit channels in memory order blue, green, red, 6 bytes in all; Read48bppPixels
      /// steps by this size.
      /// </summary>
      internal struct Rgb48
      {
         public short Blue;
         public short Green;
         public short Red;
      }

      /// <summary>
      /// Memory order of a 32bpp GDI+ pixel: blue, green, red, alpha.
      /// </summary>
      internal struct Bgra32
      {
         public byte Blue;
         public byte Green;
         public byte Red;
         public byte Alpha;
      }

      /// <summary>
      /// A 16.16 fixed-point number with the fraction first: Value 1 with Fraction 32768 is 1.5.
      /// </summary>
      public struct FixedPoint
      {
         public short Fraction;
         public short Value;
      }

      /// <summary>
      /// Memory order of a 24bpp pixel; ReadRgb555 also builds one from 5-bit fields.
      /// </summary>
      internal struct Rgb24
      {
         public byte Blue;
         public byte Green;
         public byte Red;
      }

      /// <summary>
      /// Floating-point ABC widths from GetCharABCWidthsFloat.
      /// </summary>
      internal struct AbcFloat
      {
         public float A;
         public float B;
         public float C;
      }

      // Transformation matrix for a glyph outline.
      public struct Mat2
      {
         /// <summary>
         /// The identity transform has M11 and M22 with Value 1 and Fraction 0, and both other
         /// elements zero.
         /// </summary>
         [MarshalAs( UnmanagedType.Struct )]
         public FixedPoint M11;
          [MarshalAs( UnmanagedType.Struct )]
         public FixedPoint M12;
          [MarshalAs( UnmanagedType.Struct )]
         public FixedPoint M21;
          [MarshalAs( UnmanagedType.Struct )]
         public FixedPoint M22;
      }

   }
}
