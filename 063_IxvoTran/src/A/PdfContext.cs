/*
 * Keeps per-thread PDF output state (page bounds, origin, scale factor, transform matrices, and
 * the current graphics and formatter objects) and provides static helpers that escape PDF names
 * and strings and look up page sizes. Most fields are [ThreadStatic], so each rendering thread has
 * its own page setup. Initialize fills in per-thread defaults once per thread. SetupPage calls it,
 * then builds the page matrix from the bounds, the scale and the margins of the bound Graphics.
 * TransformPoints maps drawing coordinates through the user matrix and then that page matrix. Text
 * constants come from StringTable when the type is first touched.
 */
using System;
using System.IO;
using System.Text;
using System.Drawing;
using System.Collections;
using System.Drawing.Drawing2D;
using System.Collections.Generic;
using IxvoTran.Pdf;

namespace A
{
	internal class PdfContext
	{
		/// <summary>
		/// Text constants, each read by byte offset from StringTable in the static constructor and
		/// then shared by all threads.
		/// </summary>
		public static string String1408;
		public static string String1495;
		public static string String1590;
		public static string String1687;
		public static string String2105;
		public static string String2224;
		public static string String2275;
		public static string String2302;
		public static string String2363;
		public static string String2382;
		public static string String2411;
		public static string String2438;
		public static string String2459;
		public static string String2518;
		public static string String2583;
		public static string String2610;
		public static string String2752;
		public static string String2920;
		public static string String3130;
		public static string String3276;
		public static string String3644;
		public static string String4076;
		public static string String4320;
		public static string String4558;
		public static string String4710;
		public static string String4842;
		public static string String4875;
		public static string String5199;
		public static string String5579;
		public static string String5779;
		public static string String6277;
		public static string String6443;
		public static string String6717;
		public static string String6792;
		public static string String6851;
		public static string String6900;
		public static string String6943;
		public static string String6998;
		public static string String7021;
		public static string String7361;
		/// <summary>
		/// HeaderBytes and FooterBytes are built once in the static constructor from table strings
		/// and, for the header, a literal byte array; both are shared across threads.
		/// </summary>
		public static byte[] HeaderBytes;
		public static byte[] FooterBytes;
		/// <summary>
		/// The static constructor runs its [ThreadStatic] assignments only on the thread that first
		/// touches the type; every other thread starts with default values (false, null, 0), which
		/// is why Initialize resets the settings that matter on each thread.
		/// </summary>
		[ThreadStatic]
		public static bool ThreadOption;
		/// <summary>
		/// Not thread-static, so a change here is seen by every thread.
		/// </summary>
		public static bool GlobalOption;
		[ThreadStatic]
		internal static bool InternalOption;
		[ThreadStatic]
		public static RectangleF AuxiliaryBounds;
		[ThreadStatic]
		public static RectangleF PageBounds;
		[ThreadStatic]
		public static RectangleF ExtraBounds;
		[ThreadStatic]
		public static PointF Origin;
		[ThreadStatic]
		public static Encoding TextEncoding;
		[ThreadStatic]
		public static int IntSetting;
		[ThreadStatic]
		public static long LongSetting;
		[ThreadStatic]
		public static float ScaleFactor;
		[ThreadStatic]
		public static Matrix ScaleMatrix;
		[ThreadStatic]
		public static Matrix PageMatrix;
		[ThreadStatic]
		public static Matrix UserMatrix;
		[ThreadStatic]
		public static PdfFormatter CurrentItem;
		[ThreadStatic]
		public static PdfGraphics Graphics;
		[ThreadStatic]
		public static Encoding AlternateEncoding;
		[ThreadStatic]
		public static bool PrimaryFlag;
		[ThreadStatic]
		public static bool SecondaryFlag;
		[ThreadStatic]
		internal static string ResourcePath;
		[ThreadStatic]
		internal static List<int> Numbers;
		/// <summary>
		/// Per-thread guard, so Initialize does its work once on each thread and not once per
		/// process.
		/// </summary>
		[ThreadStatic]
		private static bool initialized;

		static PdfContext()
		{
			String1408 =
				StringTable.Get(1408);
			String1495 =
				StringTable.Get(1495);
			String1590 =
				StringTable.Get(1590);
			String1687 =
				StringTable.Get(1687);
			String2105 =
				StringTable.Get(2105);
			String2224 =
				StringTable.Get(2224);
			String2275 =
				StringTable.Get(2275);
			String2302 =
				StringTable.Get(2302);
			String2363 =
				StringTable.Get(2363);
			String2382 =
				StringTable.Get(2382);
			String2411 =
				StringTable.Get(2411);
			String2438 =
				StringTable.Get(2438);
			String2459 =
				StringTable.Get(2459);
			String2518 =
				StringTable.Get(2518);
			String2583 =
				StringTable.Get(2583);
			String2610 =
				StringTable.Get(2610);
			String2752 =
				StringTable.Get(2752);
			String2920 =
				StringTable.Get(2920);
			String3130 =
				StringTable.Get(3130);
			String3276 =
				StringTable.Get(3276);
			String3644 =
				StringTable.Get(3644);
			String4076 =
				StringTable.Get(4076);
			String4320 =
				StringTable.Get(4320);
			String4558 =
				StringTable.Get(4558);
			String4710 =
				StringTable.Get(4710);
			String4842 =
				StringTable.Get(4842);
			String4875 =
				StringTable.Get(4875);
			String5199 =
				StringTable.Get(5199);
			String5579 =
				StringTable.Get(5579);
			String5779 =
				StringTable.Get(5779);
			String6277 =
				StringTable.Get(6277);
			String6443 =
				StringTable.Get(6443);
			String6717 =
				StringTable.Get(6717);
			String6792 =
				StringTable.Get(6792);
			String6851 =
				StringTable.Get(6851);
			String6900 =
				StringTable.Get(6900);
			String6943 =
				StringTable.Get(6943);
			String6998 =
				StringTable.Get(6998);
			String7021 =
				StringTable.Get(7021);
			String7361 =
				StringTable.Get(7361);
			HeaderBytes =
				null;
			FooterBytes =
				null;
			ThreadOption = false;
			GlobalOption = true;
			InternalOption = false;
			AuxiliaryBounds = RectangleF.Empty;
			PageBounds = RectangleF.Empty;
			ExtraBounds = RectangleF.Empty;
			Origin = PointF.Empty;
			TextEncoding = Encoding.ASCII;
			IntSetting = 100;
			LongSetting = 32;
			ScaleFactor = 1.0f;
			ScaleMatrix = null;
			PageMatrix = null;
			UserMatrix = null;
			CurrentItem = null;
			Graphics = null;
			AlternateEncoding = null;
			PrimaryFlag = true;
			SecondaryFlag = false;
			initialized = false;
			HeaderBytes =
				CFY.DQ(new object[]
				{
					StringTable.Get(7603),
					new byte[]
					{
						200,
						201,
						202,
						203,
					},
					StringTable.Get(7626),
				});
			FooterBytes =
				CFY.DQ(new object[]
				{
					StringTable.Get(7631),
				});
		}

		/// <summary>
		/// Instances carry no state; everything lives in static members.
		/// </summary>
		public PdfContext()
		{
		}

		/// <summary>
		/// Replaces each occurrence of CR, space, '(', ')' and backslash with the result of
		/// formatting table entry 1348 with that character's byte value. The characters are handled
		/// one at a time in array order, so each Replace sees the output of the earlier ones.
		/// </summary>
		public static string EscapeName(string value)
		{
			byte[] specialChars = new byte[]
			{
				13,  /* \r */
				32,  /* */
				40,  /* ( */
				41,  /* ) */
				92,  /* \ */
			};

			string result = value;
			for (int i = 0; i < specialChars.Length; i++)
				result = result.Replace(Encoding.ASCII.GetString(new byte[]{specialChars[i]}), 
					string.Format(StringTable.Get(1348), specialChars[i]));

			return result;
		}

		/// <summary>
		/// Copies data byte by byte. Each CR, '(', ')' or backslash is replaced by the bytes of the
		/// table-1348 format of its value in the given encoding, and every other byte is copied
		/// unchanged.
		/// </summary>
		public static byte[] EscapeBytes(byte[] data, Encoding encoding)
		{
			// Array.BinarySearch below needs this array in ascending order, so any new byte must
			// be inserted in sorted position.
			byte[] specialBytes = new byte[]
			{
				13,  /* \r */
				40,  /* ( */
				41,  /* ) */
				92,  /* \ */
			};

			int index = -1;
			// Capacity of twice the input length is only a starting size; the list grows if the
			// escapes are longer.
			ArrayList result = new ArrayList(data.Length * 2);
			for (int i = 0; i < data.Length; i++)
			{
				index = Array.BinarySearch(specialBytes, data[i]);
				if (index >= 0)
				{
					string escaped = string.Format(StringTable.Get(1348), data[i]);
					result.AddRange(encoding.GetBytes(escaped));
				}
				else
					result.Add(data[i]);
			}

			result.TrimToSize();
			// Every element is a boxed byte (from Add or from the AddRange of GetBytes), which
			// ToArray(typeof(byte)) requires.
			return (byte[])result.ToArray(typeof(byte));
		}

		/// <summary>
		/// Puts a backslash before each CR, each backslash and each unmatched parenthesis, leaving
		/// balanced '(' ')' pairs as they are. CR bytes are rewritten to 'r' (114) in the caller's
		/// array itself, so the input is modified. When nothing needs escaping, the same array
		/// instance is returned.
		/// </summary>
		public static byte[] EscapeString(byte[] data)
		{
			// extract positions containing '\r', '\\', '(' and ')'
			ArrayList positions = new ArrayList();
			// Holds indexes of '(' not yet closed; a ')' pops the most recent one, so nested pairs
			// balance.
			Stack openParens = new Stack();
			for (int i = 0; i < data.Length; i++)
			{
				byte current = data[i];

				switch (current)
				{
					case 13:
						positions.Add(i);
						data[i] = 114;
						break;
							
					case 40:
						openParens.Push(i);
						break;

					case 41:
						if (openParens.Count > 0)
							openParens.Pop();
						else
							positions.Add(i);
						break;

					case 92:
						positions.Add(i);
						break;
				}
			}

			// Any '(' left on the stack never found its ')', so it needs escaping as well.
			if (openParens.Count > 0)
				positions.AddRange(openParens.ToArray());
			
			if (positions.Count > 0)
			{
				// Sorting is required because the stack indexes are appended after the others and
				// the insertion offsets below assume ascending order.
				positions.Sort();
				ArrayList result = new ArrayList(data.Length + positions.Count);
				result.AddRange(data);
				for (int i = 0; i < positions.Count; i++)
				{
					// Each earlier insertion shifts later bytes right by one, hence + i. Example:
					// positions [0, 3] in a 4-byte array put backslashes at 0 and 4.
					int j = (int)positions[i] + i;
					// The cast keeps the element a byte; a boxed int would make
					// ToArray(typeof(byte)) throw InvalidCastException.
					result.Insert(j, (byte)92);
				}
				
				return (byte[])result.ToArray(typeof(byte));
			}
			else
				return data;
		}

		/// <summary>
		/// The scale properties fall back to 1 (and RotationAngle to 0) when no Graphics is bound
		/// on this thread.
		/// </summary>
		public static float UnitScale
		{
			get
			{
				if (Graphics != null)
					return Graphics.UnitScale;
				else
					return 1f;
			}
		}

		public static float UserScale
		{
			get
			{
				if (PdfContext.Graphics != null)
					return PdfContext.Graphics.UserScale;
				else
					return 1f;
			}
		}

		public static float OverallScale
		{
			get
			{
				if (PdfContext.Graphics != null)
					return PdfContext.Graphics.OverallScale;
				else
					return 1f;
			}
		}

		/// <summary>
		/// Origin multiplied by this thread's ScaleFactor; it does not go through the matrices.
		/// </summary>
		public static PointF ScaledOrigin
		{
			get
			{
				return ScalePoint(PdfContext.Origin);
			}
		}

		public static float RotationAngle
		{
			get
			{
				if (Graphics != null)
					return Graphics.RotationAngle;
				else
					return 0f;
			}
		}

		/// <summary>
		/// Values not listed, including any added to PageSize later, fall back to A4. Landscape
		/// swaps the dimensions, so a W by H portrait size becomes H by W.
		/// </summary>
		public static SizeF GetPageSize(PageSize pageSize, PageOrientation orientation)
		{
			SizeF size;
			switch (pageSize)
			{
				case PageSize.Letter:
					size = PageSizes.Letter;
					break;

				case PageSize.Note:
					size = PageSizes.Note;
					break;

				case PageSize.Legal:
					size = PageSizes.Legal;
					break;

				case PageSize.A0:
					size = PageSizes.A0;
					break;

				case PageSize.A1:
					size = PageSizes.A1;
					break;

				case PageSize.A2:
					size = PageSizes.A2;
					break;

				case PageSize.A3:
					size = PageSizes.A3;
					break;

				case PageSize.A4:
					size = PageSizes.A4;
					break;

				case PageSize.A5:
					size = PageSizes.A5;
					break;

				case PageSize.A6:
					size = PageSizes.A6;
					break;

				case PageSize.B0:
					size = PageSizes.B0;
					break;

				case PageSize.B1:
					size = PageSizes.B1;
					break;

				case PageSize.B2:
					size = PageSizes.B2;
					break;

				case PageSize.B3:
					size = PageSizes.B3;
					break;

				case PageSize.B4:
					size = PageSizes.B4;
					break;

				case PageSize.B5:
					size = PageSizes.B5;
					break;

				default:
					size = PageSizes.A4;
					break;
			}

			if (orientation == PageOrientation.Landscape)
				size = new SizeF(size.Height, size.Width);

			return size;
		}

		/// <summary>
		/// ResourcePath starts as table entry 1363. It is prefixed with the executing assembly's
		/// directory only when Location is non-empty, which is not the case for assemblies loaded
		/// from bytes.
		/// </summary>
		internal static void Initialize()
		{
			if (initialized == false)
			{
				ResourcePath = StringTable.Get(1363);
				
				string location = System.Reflection.Assembly.GetExecutingAssembly().Location;
				if (location != null && location.Length > 0)
					ResourcePath = Path.GetDirectoryName(location) + Path.DirectorySeparatorChar + ResourcePath;
				
				PrimaryFlag = true;
				ScaleFactor = 1.0f;
				TextEncoding = Encoding.ASCII;
				IntSetting = 100;
				LongSetting = 32;
				Numbers = new List<int>();
				initialized = true;
			}
		}
		
		/// <summary>
		/// Rebuilds the per-thread page transform; the old matrices are disposed first because
		/// Matrix holds a native handle. Translate and Scale prepend by default, so points are
		/// scaled by (s, -s) first, then moved by the margins, then by (-left, top), then by (0,
		/// height). Example: bounds 0,0,600,800, scale 1, no Graphics: (10,20) becomes (10,-20),
		/// then (10,780). The y axis is flipped so that y grows upward from the page bottom.
		/// </summary>
		public static void SetupPage(RectangleF bounds, float scale)
		{
			Initialize();
			ScaleFactor = scale;
			PageBounds = bounds;
			Origin = new PointF(0, PageBounds.Height);			
			if (ScaleMatrix != null)
				ScaleMatrix.Dispose();
			if (PageMatrix != null)
				PageMatrix.Dispose();
			ScaleMatrix = new Matrix(scale, 0, 0, scale, 0, 0);
			PageMatrix = new Matrix();
			PageMatrix.Translate(Origin.X, Origin.Y);
			PageMatrix.Translate(-1 * bounds.Left, bounds.Top);
			if (Graphics != null)
				PageMatrix.Translate(Graphics.MarginLeft, Graphics.MarginTop);
			
			PageMatrix.Scale(ScaleFactor, -1 * ScaleFactor);
		}

		public static PointF ScalePoint(PointF point)
		{
			return new PointF(point.X * ScaleFactor, point.Y * ScaleFactor);
		}

		/// <summary>
		/// Transforms the array in place and returns the same instance. The user matrix is applied
		/// before the page matrix, and either step is skipped when its matrix is null.
		/// </summary>
		public static PointF[] TransformPoints(PointF[] points)
		{
			if (UserMatrix != null)
				UserMatrix.TransformPoints(points);
			
			if (PageMatrix != null)
				PageMatrix.TransformPoints(points);

			return points;
		}
	}
}
