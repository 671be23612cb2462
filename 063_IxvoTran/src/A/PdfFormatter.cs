/*
 * Turns drawing values into the text of PDF content streams. The class acts as both
 * IFormatProvider and ICustomFormatter, so any string.Format or AppendFormat call given this
 * object sends each placeholder to Format. Format reads the placeholder's format code through FUY
 * and picks a branch that writes numbers, colours, rectangles, pages, resource dictionaries or
 * byte data. U and W build path operators the same way. A running counter shared by K, J and O
 * hands out numbers, and Scale ties number output to the page units of the PdfGraphics passed in.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Globalization;
using System.Text;
using IxvoTran.Drawing;
using IxvoTran.Pdf;

namespace A
{
	internal class PdfFormatter : ICustomFormatter, IFormatProvider
	{
		public PdfFormatter(IGraphics graphics)
		{
			if (graphics == null)
			{
				throw new ArgumentNullException("graphics", "'graphics' must not be null");
			}
			this.graphics = graphics;
			// A private NumberFormatInfo keeps the decimal point as '.' whatever the current
			// culture is, because PDF numbers need '.'.
			this.numberFormat = new NumberFormatInfo();
			this.numberFormat.NumberDecimalSeparator = ".";
			this.numberFormat.NumberDecimalDigits = 2;
		}

		public NumberFormatInfo NumberFi
		{
			get
			{
				return this.numberFormat;
			}
		}

		/// <summary>
		/// Walks each subpath with a GraphicsPathIterator and turns every GDI+ point type into a
		/// PDF operator. Because AppendFormat is given this object, each coordinate passes through
		/// Format.
		/// </summary>
		public string U(GraphicsPath path)
		{
			StringBuilder stringBuilder = new StringBuilder();
			try
			{
				if (path == null)
				{
					throw new NullReferenceException("region cannot be null");
				}
				// Fewer than two points throws. The exception is rethrown by the catch below.
				if (path.PathPoints.Length < 2)
				{
					throw new ArgumentOutOfRangeException("points must contain more than two elements");
				}
				using (GraphicsPathIterator graphicsPathIterator = new GraphicsPathIterator(path))
				{
					graphicsPathIterator.Rewind();
					for (int i = 0; i < graphicsPathIterator.SubpathCount; i++)
					{
						using (GraphicsPath graphicsPath = new GraphicsPath())
						{
							bool isClosed;
							graphicsPathIterator.NextSubpath(graphicsPath, out isClosed);
							int j = 0;
							PointF[] pathPoints = graphicsPath.PathPoints;
							// j moves through the subpath's PathTypes. A Bezier segment uses three
							// entries, so that branch moves j forward two extra places.
							while (j < graphicsPath.PathTypes.Length)
							{
								switch (graphicsPath.PathTypes[j])
								{
								// Type 0 starts a figure and becomes a moveto.
								case 0:
								{
									PointF point = pathPoints[j];
									stringBuilder.AppendFormat(this, "{0} {1} m", new object[]
									{
										point.X,
										point.Y
									});
									break;
								}
								// 129 is a line point with the GDI+ close-subpath flag (0x80) set.
								// It adds an 'h' after the lineto.
								case 1:
								case 129:
								{
									PointF point = pathPoints[j];
									stringBuilder.AppendFormat(this, "{0} {1} l", new object[]
									{
										point.X,
										point.Y
									});
									if (graphicsPath.PathTypes[j] == 129)
										stringBuilder.Append(" h ");
									break;
								}
								// 131 is a Bezier point with the close flag set. The current point
								// and the next two become the two control points and the end point
								// of a 'c' curve.
								case 3:
								case 131:
								{
									PointF control1 = pathPoints[j];
									PointF control2 = pathPoints[j + 1];
									PointF end = pathPoints[j + 2];
									stringBuilder.AppendFormat(this, "{0} {1} {2} {3} {4} {5} c", new object[]
									{
										control1.X,
										control1.Y,
										control2.X,
										control2.Y,
										end.X,
										end.Y
									});
									j += 2;
									break;
								}
								}
								j++;
							}
						}
					}
				}
			}
			catch (Exception ex)
			{
				throw ex;
			}
			return stringBuilder.ToString();
		}

		/// <summary>
		/// Builds a polyline from a point array. The first pass writes a moveto for point 0 and a
		/// lineto for point 1. Every later index, starting at 1, adds one more lineto.
		/// </summary>
		public string W(PointF[] points)
		{
			string pathOperators = "";
			try
			{
				if (points == null)
				{
					throw new NullReferenceException("points cannot be null");
				}
				if (points.Length < 2)
				{
					throw new ArgumentOutOfRangeException("points must contain more than two elements");
				}
				for (int i = 0; i < points.Length; i++)
				{
					if (i == 0)
					{
						pathOperators += string.Format(this, "{0} {1} m {2} {3} l", new object[]
						{
							points[i].X,
							points[i].Y,
							points[i + 1].X,
							points[i + 1].Y
						});
					}
					else
					{
						pathOperators += string.Format(this, "{0} {1} l", new object[]
						{
							points[i].X,
							points[i].Y
						});
					}
				}
			}
			catch (Exception ex)
			{
				throw ex;
			}
			return pathOperators;
		}

		public GraphicsUnit Unit
		{
			get
			{
				return this.graphics.PageUnit;
			}
		}

		/// <summary>
		/// Assumes graphics is a PdfGraphics. Returns the product of its unit scale and user scale,
		/// which case 2 of Format uses to turn user-space values into output numbers.
		/// </summary>
		public float Scale
		{
			get
			{
				return (this.graphics as PdfGraphics).UnitScale * (this.graphics as PdfGraphics).UserScale;
			}
		}

		/// <summary>
		/// K, J and O share one counter that starts at 10. K sets it, J adds one and returns the
		/// new value, and O reads it without changing it.
		/// </summary>
		public void K(int value)
		{
			this.counter = value;
		}

		public int J()
		{
			this.counter++;
			return this.counter;
		}

		public int O()
		{
			return this.counter;
		}

		/// <summary>
		/// Gives back this object only when an ICustomFormatter is requested. That makes composite
		/// formatting call Format. Any other type falls back to the current culture.
		/// </summary>
		public object GetFormat(Type formatType)
		{
			if (formatType == typeof(ICustomFormatter))
			{
				return this;
			}
			return CultureInfo.CurrentCulture.GetFormat(formatType);
		}

		/// <summary>
		/// Used when no format code is recognised. IFormattable values keep the format string and
		/// provider they were given.
		/// </summary>
		private string FormatDefault(string format, object arg, IFormatProvider provider)
		{
			if (!(arg is IFormattable))
			{
				return arg.ToString();
			}
			return (arg as IFormattable).ToString(format, provider);
		}

		/// <summary>
		/// Cuts trailing zeros after the decimal point, and the point itself if nothing is left
		/// after it. For example, "12.50" becomes "12.5" and "3.00" becomes "3". Text with no '.'
		/// is returned unchanged.
		/// </summary>
		private static string TrimZeros(string number)
		{
			if (number.IndexOf('.') == -1)
			{
				return number;
			}
			int last = number.Length - 1;
			while (number[last] == '0')
			{
				last--;
			}
			return number.Substring(0, (number[last] == '.') ? last : (last + 1));
		}

		public string Format(string format, object arg, IFormatProvider formatProvider)
		{
			// FUY parses the placeholder's format string. If its DQ is 0, the argument is
			// formatted normally. Otherwise the code from FUY.HQ picks a branch below.
			FUY spec = FUY.HQ(format);
			string text = "";
			string trimmed = "";
			if (spec.DQ == 0)
			{
				return this.FormatDefault(format, arg, formatProvider);
			}
			int kind = FUY.HQ(spec);
			switch (kind)
			{
			// Each use of this code takes the next counter value, so the number goes up by one for
			// every placeholder formatted.
			case 1:
				text = this.J().ToString();
				break;
			// Numeric arguments are multiplied by Scale and written with at most two decimals. For
			// example, 10 with a Scale of 0.75 gives "7.5". Values CFY.PQ rejects fall back to
			// ToString.
			case 2:
				text = ((!CFY.PQ(arg)) ? arg.ToString() : string.Format(this.numberFormat, "{0:0.##}", new object[]
				{
					Convert.ToDouble(arg) * (double)this.Scale
				}));
				break;
			case 4:
				text = ((arg is YUY) ? string.Format(MLY.QY, (arg as YUY).ID, 0) : "");
				break;
			case 5:
				text = ((arg is YUY) ? MLY.NY : "");
				break;
			case 6:
				text = ((!CFY.PQ(arg)) ? arg.ToString() : PdfFormatter.TrimZeros(string.Format(this.numberFormat, MFY.I(14867), new object[]
				{
					Convert.ToDouble(arg)
				})));
				break;
			// Same as case 2 but without scaling, and TrimZeros is applied.
			case 28:
				text = ((!CFY.PQ(arg)) ? arg.ToString() : PdfFormatter.TrimZeros(string.Format(this.numberFormat, "{0:0.##}", new object[]
				{
					Convert.ToDouble(arg)
				})));
				break;
			case 7:
				text = ((arg is byte[]) ? string.Format(MLY.IY, (arg as byte[]).Length) : "");
				break;
			case 8:
				text = ((arg is byte[]) ? MLY.HY : "");
				break;
			// Writes one entry per page ID, trims the final line break, and fills a template with
			// that list and the page count.
			case 9:
				if (arg is TUY)
				{
					foreach (AUY page in (arg as TUY))
					{
						text += string.Format(MLY.PY, page.ID);
					}
					trimmed = text.TrimEnd(new char[]
					{
						'\r',
						'\n'
					});
					text = string.Format(MLY.I, trimmed, (arg as TUY).Count);
				}
				break;
			case 10:
			{
				RectangleF pageRect = new RectangleF(0f, 0f, (arg as AUY).DN.Width, (arg as AUY).DN.Height);
				// The page rectangle is built from the page's DN size. The template is formatted
				// again through this formatter, so placeholders inside it are expanded by this
				// method as well.
				text = ((!(arg is AUY)) ? "" : string.Format(this, MLY.U, new object[]
				{
					(arg as AUY).ID,
					pageRect,
					arg as AUY,
					pageRect
				}));
				break;
			}
			case 11:
				if (arg is RectangleF)
				{
					RectangleF rect = (RectangleF)arg;
					text = string.Format(this, MLY.K, new object[]
					{
						rect.X,
						rect.Y,
						rect.Width,
						rect.Height
					});
				}
				break;
			case 12:
				if (arg == null)
				{
					text = MFY.I(8709);
				}
				else if (arg is Pen)
				{
					// A pen width of 0 is written as 1.
					float width = ((arg as Pen).Width == 0f) ? 1f : (arg as Pen).Width;
					text = string.Format(this, MFY.I(14893), new object[]
					{
						width
					});
				}
				break;
			case 13:
				if (arg != null && arg is Pen)
				{
					text = CFY.JQ(CFY.RQ(arg as Pen), true);
				}
				break;
			case 14:
				if (arg != null && arg is Brush)
				{
					text = CFY.JQ(CFY.YN(arg as Brush), false);
				}
				break;
			case 15:
			case 16:
				// Codes 15 and 16 share one path. The flag given to CFY.JQ is true only for 16,
				// the same way case 13 passes true for pens and case 14 passes false for brushes.
				text = ((arg is Color) ? CFY.JQ((Color)arg, FUY.HQ(spec) == 16) : "");
				break;
			case 17:
				// The count written is O() + 1 on the HUY's W member.
				text = ((arg is HUY) ? string.Format(MLY.W, (arg as HUY).W.O() + 1, (arg as HUY).P) : "");
				break;
			case 18:
				// Writes one line per index from 0 up to W.O(). A null entry is written with
				// offset 0 and a different marker string from the one used for entries that exist.
				if (arg is HUY)
				{
					YUY entry = null;
					int lastIndex = (arg as HUY).W.O();
					text += string.Format(MLY.J, lastIndex + 1);
					for (int index = 0; index <= lastIndex; index++)
					{
						entry = (arg as HUY)[index];
						text += string.Format(MLY.O, new object[]
						{
							(entry == null) ? 0L : entry.Offset,
							0,
							(entry == null) ? MFY.I(14907) : MFY.I(14904)
						});
					}
				}
				break;
			case 19:
				text = string.Format(MLY.P, (arg as HUY).IsSinglePage ? MFY.I(15005) : MFY.I(14910));
				break;
			// Lists the IDs of a page's content objects (paths, text, image holders and operators)
			// between a fixed prefix and suffix.
			case 20:
				if (arg is AUY)
				{
					foreach (YUY item in (arg as AUY).IN)
					{
						if (item.J == PdfObjectTypeEnum.Path || item.J == PdfObjectTypeEnum.Text || item.J == PdfObjectTypeEnum.ImageHolder || item.J == PdfObjectTypeEnum.Operator)
						{
							text += string.Format(MLY.PY, item.ID);
						}
					}
					text = MFY.I(15096) + text.TrimEnd(new char[]
					{
						'\r',
						'\n'
					}) + MFY.I(15099);
				}
				break;
			case 21:
				text = ((arg is Matrix) ? CFY.TQ(arg as Matrix, this) : "");
				break;
			// Cases 22, 23 and 25 each build a name-to-ID dictionary for one resource type
			// (patterns, fonts or images). When there are no matches they return an empty string,
			// so no empty dictionary is written.
			case 22:
				if (arg is AUY)
				{
					foreach (YUY item in (arg as AUY).IN)
					{
						if (item.J == PdfObjectTypeEnum.Pattern)
						{
							text += string.Format(MLY.YY, item.Name, item.ID);
						}
					}
					if (text != "")
					{
						text = MFY.I(15102) + text.TrimEnd(new char[]
						{
							'\r',
							'\n'
						}) + MFY.I(15129);
					}
				}
				break;
			case 23:
				if (arg is AUY)
				{
					foreach (YUY item in (arg as AUY).IN)
					{
						if (item.J == PdfObjectTypeEnum.Font)
						{
							text += string.Format(MLY.YY, item.Name, item.ID);
						}
					}
					if (text != "")
					{
						text = MFY.I(15142) + text.TrimEnd(new char[]
						{
							'\r',
							'\n'
						}) + MFY.I(15129);
					}
				}
				break;
			case 24:
				// Each ID is written through a per-item template. Trailing spaces are trimmed
				// before the list is wrapped, and an empty array gives an empty string.
				if (arg is int[])
				{
					StringBuilder builder = new StringBuilder();
					Array.ForEach<int>(arg as int[], delegate(int id)
					{
						builder.AppendFormat(string.Format(MFY.I(19348), id), new object[0]);
					});
					text = builder.ToString();
					if (text != "")
					{
						text = MFY.I(15096) + text.TrimEnd(new char[]
						{
							' '
						}) + MFY.I(15099);
					}
				}
				break;
			case 25:
				if (arg is AUY)
				{
					foreach (YUY item in (arg as AUY).IN)
					{
						if (item.J == PdfObjectTypeEnum.Image)
						{
							text += string.Format(MLY.YY, item.Name, item.ID);
						}
					}
					if (text != "")
					{
						text = MFY.I(15163) + text.TrimEnd(new char[]
						{
							'\r',
							'\n'
						}) + MFY.I(15129);
					}
				}
				break;
			case 26:
				if (arg is AUY)
				{
					text = CFY.IQ(arg as AUY, MLY.YY, MLY.IQ, PdfObjectTypeEnum.GraphicsState);
				}
				break;
			case 27:
				if (arg is AUY)
				{
					text = CFY.IQ(arg as AUY, MFY.I(15190), MLY.VQ, PdfObjectTypeEnum.Hyperlink);
				}
				break;
			// Writes the bytes as hex text together with its character count. Arguments that are
			// not byte[] still fill the template, with a length of 0 and empty data.
			case 29:
			{
				string hex = "";
				long hexLength = 0L;
				if (arg is byte[])
				{
					hex = BitConverter.ToString(arg as byte[]);
					hex = hex.Replace(MFY.I(8365), "");
					hexLength = (long)hex.Length;
				}
				else
				{
					text = "";
				}
				text = string.Format(MLY.BY, hexLength, hex);
				break;
			}
			// The bytes are first changed by CFY.YI. The length and hex that are written describe
			// the changed bytes, not the input.
			case 30:
				text = string.Empty;
				if (arg is byte[])
				{
					byte[] encoded = CFY.YI(arg as byte[]);
					text = string.Format(MLY.YN, MFY.I(15209), new object[]
					{
						encoded.Length,
						BitConverter.ToString(encoded).Replace(MFY.I(8365), "")
					});
				}
				break;
			default:
				text = this.FormatDefault(format, arg, formatProvider);
				break;
			}
			return text;
		}

		private readonly IGraphics graphics;

		private readonly NumberFormatInfo numberFormat;

		private int counter = 10;
	}
}
