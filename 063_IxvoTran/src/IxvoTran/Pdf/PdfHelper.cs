/*
 * Produces the text of PDF objects. It hands out object identifiers from a running counter and
 * turns GDI+ paths and point arrays into PDF path operators. It also acts as a custom formatter,
 * so string.Format with this helper as provider renders each placeholder according to its format
 * code. Format converts the format string through cFormatEnum to a numeric code and switches on it
 * to write numbers, colors, object headers and footers, page trees, resource dictionaries,
 * cross-reference tables and hex streams. The counter is shared state: each code-1 placeholder and
 * each NextId call advances it, and the trailer and xref codes read CurrentId to size their
 * output.
 */
using System;
using System.Drawing;
using System.Text;
using System.Drawing.Drawing2D;
using System.Globalization;
using IxvoTran.Drawing;
namespace IxvoTran.Pdf
{
	/// <summary>
	/// Extends the functionality of PDFWriter object by supporting
	/// identifier generation specific to the PDF Writing process
	/// </summary>
	internal class PdfHelper : ICustomFormatter , IFormatProvider
	{
		#region Identifier generation
		/// <summary>
		/// Last identifier handed out. NextId pre-increments, so with this start value the first id
		/// returned is 11; PdfObject gives the catalog 1 and the pages root 2 without calling
		/// NextId.
		/// </summary>
		private int _id = 10; 
 
		/// <summary>
		/// Sets the initial ID to the given value.
		/// </summary>
		public void SetId(int newId)
		{
			// After this, the next NextId call returns newId + 1.
			_id = newId;
		}

		/// <summary>
		/// Retrieves the next identifier counted from the last assigned one.
		/// </summary>
		public int NextId() 
		{	
			return ++_id;
		}

		/// <summary>
		/// The last assigned identifier.
		/// </summary>
		public int CurrentId()
		{
			// Also the highest id in use, which the trailer and xref codes treat as the upper
			// bound of object numbers.
			return _id;
		}
		#endregion

		#region Fields
		private readonly IGraphics _graphics;

		/// <summary>
		/// Number format used for numeric PDF output. Its decimal separator is fixed to "." so
		/// results don't follow the current culture, where a comma would break PDF number syntax.
		/// </summary>
		private readonly NumberFormatInfo _numformat;

		// Exposes the culture-specific information used for formatting
		public NumberFormatInfo NumberFi
		{
			get{ return _numformat;}
		}
		#endregion

		#region Constructor
		/// <summary>
		/// Creates a new PdfHelper instance based on a given IGraphics object.
		/// </summary>
		/// <param name="g">Instance of the IGraphics to be accessed</param>
		public PdfHelper(IGraphics g)
		{
			// A null graphics object is rejected here so the properties below can read _graphics
			// directly.
			if (g == null)
				throw new ArgumentNullException("IGraphics", "Null graphics reference was passed to Helper object");

			_graphics = g;

			_numformat = new NumberFormatInfo();
			_numformat.NumberDecimalSeparator = ".";
			_numformat.NumberDecimalDigits = 2;			
		}
		#endregion

		#region Methods
		/// <summary>
		/// Walks each subpath and writes a move (m) for a start point, a line (l) for a line point
		/// with an extra close (h) when the close flag is set, and a curve (c) for a Bezier,
		/// formatting every coordinate with the U code. Throws for a null path or one with fewer
		/// than two points.
		/// </summary>
		public string Path2String(GraphicsPath path)
		{
			StringBuilder sb = new StringBuilder();
			try
			{
				if (path == null)
					throw new NullReferenceException("Null pointed path passed");

				if ( path.PathPoints.Length < 2) 
					throw new ArgumentOutOfRangeException("Insufficient path definition passed");

				
				GraphicsPathIterator iterator = new GraphicsPathIterator(path);
				try
				{
					iterator.Rewind ();
					for(int j = 0; j < iterator.SubpathCount; j++) 
					{
						GraphicsPath currPath = new GraphicsPath();
						try
						{
							bool closebit = false;
							// NextSubpath copies the points of the next subpath into currPath, so
							// the indexes below are local to that subpath.
							iterator.NextSubpath(currPath, out closebit);
							int i = 0; 
							while (i < currPath.PathTypes.Length)
							{ 
								switch (currPath.PathTypes[i])
								{
									case (Byte)PathPointType.Start: 
									{
										PointF MovePoint = currPath.PathPoints[i];
										sb.AppendFormat(this,"{0:U} {1:U} m\n", MovePoint.X, MovePoint.Y);
										break;
									}									
									case (Byte)PathPointType.Line:
									// The close flag is matched so closing segments still emit
									// their line, followed by an "h" close operator.
									case (Byte)(PathPointType.Line | PathPointType.CloseSubpath):
									{
										PointF LinePoint = currPath.PathPoints[i];
										sb.AppendFormat(this,"{0:U} {1:U} l\r\n", LinePoint.X, LinePoint.Y);
										if ((currPath.PathTypes[i] & (Byte)PathPointType.CloseSubpath) != 0)
											sb.Append("h\r\n");
										break;
									}
									case (Byte)PathPointType.Bezier:
									case (Byte)(PathPointType.Bezier | PathPointType.CloseSubpath):
									{
										// A Bezier segment takes three points, two control points
										// and the end point; its start is the previous point
										// already written.
										PointF FirstPoint	= currPath.PathPoints[i];
										PointF SecondPoint  = currPath.PathPoints[i+1];
										PointF ThirdPoint	= currPath.PathPoints[i+2];

										sb.AppendFormat(this, "{0:U} {1:U} {2:U} {3:U} {4:U} {5:U} c\r\n",
														FirstPoint.X, FirstPoint.Y, SecondPoint.X, SecondPoint.Y, ThirdPoint.X, ThirdPoint.Y);
										// Together with the i++ below, this advances three points:
										// if points 1, 2 and 3 form one curve, the next type read
										// is at index 4.
										i += 2;
										break;
									}
									// A type byte not matched above, for instance one carrying
									// other flags besides these, produces no output.
									default:
									{
										break;
									}
								}
								i ++;
							}
						}
						finally
						{
							if (currPath != null)
								currPath.Dispose();
						}
					}
				
				}
				finally
				{					
					if (iterator != null) 
						iterator.Dispose();
				}	
		
			}        
			catch (Exception ex) 
			{
				throw ex;
			}
			return sb.ToString();
		}

		/// <summary>
		/// Writes an open polyline: a move to the first point, then lines. The first pass emits
		/// both the move to point 0 and a line to point 1, which is why at least two points are
		/// required.
		/// </summary>
		public string Polygon2String(PointF[] points)
		{
			string g_op = "";
			try
			{
				if (points == null)
					throw new NullReferenceException("Null point array passed");
					
				if (points.Length < 2) 
					throw new ArgumentOutOfRangeException("Insufficient point array passed");

				for(int i = 0; i < points.Length; i ++)
				{
					if(i == 0)
						g_op += string.Format(this, "{0:U} {1:U} m\n{2:U} {3:U} l\r\n", points[i].X, points[i].Y, points[i+1].X, points[i+1].Y);
					else
						g_op +=  string.Format(this, "{0:U} {1:U} l\r\n", points[i].X, points[i].Y);
				}
				
			}
			catch (Exception ex) 
			{
				throw ex;
			}
			return g_op;
		}

		#endregion

		#region Properties
		public GraphicsUnit Unit
		{
			get { return _graphics.PageUnit; }
		}

		public float Scale
		{
			// Combined scale: the graphics' unit scale times its user scale, e.g. 2 × 1.5 = 3.
			get { return (_graphics as PdfGraphics).UnitScale * (_graphics as PdfGraphics).UserScale; }
		}

		/// <summary>
		/// Fallback: IFormattable values use the given format string and provider, anything else
		/// its ToString.
		/// </summary>
		private string FormatDefault(string format, object arg, IFormatProvider formatProvider)
		{
			if (!(arg is IFormattable))
				return arg.ToString();
			return ((IFormattable)arg).ToString(format, formatProvider);
		}

		/// <summary>
		/// Strips trailing zeros after the decimal point, and the point itself if nothing follows.
		/// "2.50" becomes "2.5", and "2.00" walks back to the "." and becomes "2". Strings without
		/// "." are returned unchanged, so an integer like "100" keeps its zeros.
		/// </summary>
		private static string TrimZeros(string num)
		{
			if (num.IndexOf('.') == -1)
				return num;

			int i = num.Length - 1;

			while (num[i] == '0')
				i--;
				
			return num.Substring(0, num[i] == '.' ? i : i + 1);
		}

		#endregion
		#region IFormatProvider, ICustomFormatter

		/// <summary>
		/// Returning this for ICustomFormatter makes string.Format with this helper as provider
		/// call Format for each placeholder; other requests go to the current culture.
		/// </summary>
		public object GetFormat(Type formatType)
		{
			//if this method is invoked for ICustomFormatter implementation we return current instance of it
			if (formatType == typeof(ICustomFormatter))
				return this;
 
			return CultureInfo.CurrentCulture.GetFormat(formatType);
		}

		/// <summary>
		/// Several cases format nested patterns with this as provider, so their placeholders pass
		/// through here again. Arguments of an unexpected type mostly yield an empty string.
		/// </summary>
		public string Format(string format, object arg, IFormatProvider formatProvider)
		{
			// Getting placeholder's specific pattern
			cFormatEnum FType = (cFormatEnum)format;
						
			// Declaring local variables we'll use
			string op ="";
			string glue ="";

			// A code of 0 is formatted the ordinary way.
			if (FType._value == 0)
				return FormatDefault(format, arg, formatProvider);			

			switch (FType._value)
			{
				#region Identifiers area ...		
				// Each placeholder with this code consumes a new identifier, so formatting the
				// same pattern twice yields different numbers.
				case 1:
				{
					// This pattern requests a new identifier from PdfHelper
					int newid = NextId();
					op = newid.ToString(); 
					break;
				}
				#endregion
							
				#region Formatting position/dimensions area ...					
				// Coordinates are written as they are: the page matrix ("cm") already scales them by
				// the unit and user scale.
				case 2:
				{
					// This pattern formats the argument to a numeric float 
					op = (Tools.IsNumber(arg))?
							string.Format(_numformat, "{0}", Convert.ToDouble(arg)) :
							arg.ToString();
					break;
				}
				#endregion

				#region PDF Object sequences area ...
				// Object header built from the object's ID and generation 0; code 5 writes the
				// matching footer. Anything that isn't a PdfObject gives an empty string.
				case 4:{op = (arg is PdfObject)? string.Format(Globals.ObjHeaderPattern, (arg as PdfObject).ID, 0) : ""; break;}
				case 5:{op = (arg is PdfObject)? Globals.ObjFooterPattern : ""; break;}
				#endregion
			
				#region PDF Objects list structures(numeric values) ...
				// Two decimals with trailing zeros trimmed: 3.14159 gives "3.14", and 2.5 gives
				// "2.50" then "2.5". Non-numbers are written with ToString.
				case 6:
				{
					op = (Tools.IsNumber(arg))? 
							TrimZeros(string.Format(_numformat, "{0:f2}", Convert.ToDouble(arg))) : 
							arg.ToString();
					break;
				}
				// Same as code 6 with six decimals, e.g. 0.1234567 gives "0.123457".
				case 28:
					{
						op = (Tools.IsNumber(arg)) ?
								TrimZeros(string.Format(_numformat, "{0:f6}", Convert.ToDouble(arg))) :
								arg.ToString();
						break;
					}
				
				// Stream header carrying the byte array's length; code 8 writes the footer.
				case 7:{op = (arg is Byte[])? string.Format(Globals.StmHeaderPattern, (arg as Byte[]).Length) : ""; break;}
				case 8:{op = (arg is Byte[])? Globals.StmFooterPattern : ""; break;}

				// Page tree: one array entry per page ID, with the trailing line break trimmed,
				// placed into the page root pattern together with the page count.
				case 9:
				{
					if (arg is PdfPageCollection)
					{
						foreach(PdfPage item in (arg as PdfPageCollection))
							op += string.Format(Globals.ArrayEntryPattern, item.ID);

						glue = op.TrimEnd('\r', '\n');

						op = string.Format(Globals.PageRootPattern, glue, (arg as PdfPageCollection).Count);
					}
					break;
				}
				case 10:
				{
					// The page box is rebuilt at the origin from the crop size, so a 595 × 842
					// crop gives (0, 0, 595, 842). It is passed twice along with the page, and
					// because this helper is the provider, the header pattern's own codes format
					// these values.
					RectangleF rect = new RectangleF(0f, 0f, (arg as PdfPage)._cropRect.Width, (arg as PdfPage)._cropRect.Height);

					op = (arg is PdfPage)? 
						string.Format(this, Globals.PageHeaderPattern, (arg as PdfPage).ID, rect, arg as PdfPage, rect) : "";
					break;
				}
				#endregion
			
				#region PDF Structures areas (unknown count of values)....
				
				// Writes x, y, width and height through the pattern, each via this formatter.
				case 11:
				{
					if (arg is RectangleF)
					{
						RectangleF rect = (RectangleF)arg;

						op = (arg is RectangleF)? 
							string.Format(this, Globals.RectanglePattern, rect.X, rect.Y, rect.Width, rect.Height) : "";
					}
					break;
				}			
				// Line width: a null argument writes "0", a zero-width pen is written as 1, and
				// other pens use their own width.
				case 12:
				{
					if(arg == null) 
						op = "0";
					else if	(arg is Pen)
					{
						Pen p = arg as Pen;
						float penwidth = (p.Width == 0)? 1 : p.Width;
						op = string.Format(this, "{0:U}", penwidth);
					}
					break;
				}				

				// Pen color is rendered with the flag true; brush color (code 14) uses false.
				case 13:
				{
					if(arg != null && arg is Pen)
						op = Tools.Color2String(Tools.ColorFromPen(arg as Pen), true);
					break;
				}

				case 14:
				{
					if(arg != null && arg is Brush)
						op = Tools.Color2String(Tools.ColorFromBrush(arg as Brush), false);
					break;
				}

				// A plain Color uses the same flag: true for code 16, false for code 15.
				case 15:
				case 16:
				{
					op = (arg is Color)? Tools.Color2String((Color)arg, (int)FType == 16) : "";
					break;
				}				

				// Trailer: the size entry is CurrentId()+1 because object numbers run from 0 up to
				// the last id, followed by the stored xref position.
				case 17:{op = (arg is PdfDocument)? string.Format(Globals.TrailerPattern, (arg as PdfDocument)._helper.CurrentId()+1, (arg as PdfDocument)._xref_position) : ""; break;}

				// Cross-reference table with total+1 entries for numbers 0 through the last id. A
				// slot the document returns as null is written as a free entry with offset 0;
				// others are in use with the offset recorded by Save, so objects must be saved
				// before this is formatted.
				case 18:
				{
					if (arg is PdfDocument)
					{
						PdfObject item = null;

						int total = (arg as PdfDocument)._helper.CurrentId();
						op += string.Format( Globals.XRefPattern,  total+1);

						for(int i = 0; i <= total; i ++)
						{
							item = (PdfObject)(arg as PdfDocument)[i];
							
							op += string.Format(Globals.XRefEntryPattern, (item == null) ? 0 : item.Offset, 0, (item == null)? "f" : "n");
						}
					}	
					break;
				}

				// Both catalog variants use single-page layout; only the page mode depends on
				// IsSinglePage.
				case 19:{op = string.Format(Globals.CatalogPattern, (arg as PdfDocument).IsSinglePage? "/PageLayout /SinglePage\r\n/PageMode /UseNone\r\n" : "/PageLayout /SinglePage\r\n/PageMode /UseThumbs\r\n"); break;}

				// Content array of a page: only path, text, image holder and operator objects are
				// listed, and the brackets are written even when the list is empty.
				case 20:
				{
					if (arg is PdfPage)
					{
						foreach(PdfObject item in (arg as PdfPage)._objects)
						{
							if( (item.PdfType == PdfObjectTypeEnum.Path) 
							|| (item.PdfType == PdfObjectTypeEnum.Text) 
							|| (item.PdfType == PdfObjectTypeEnum.ImageHolder) 
							|| (item.PdfType == PdfObjectTypeEnum.Operator)
							)
								op += string.Format(Globals.ArrayEntryPattern, item.ID);
						}
						op = "[" + op.TrimEnd('\r', '\n') + "]";						
					}
					break;
				}

				case 21:
				{  
					if (arg is Matrix)
						op = Tools.Matrix2String(arg as Matrix, this);
					break;
				}

				// Pattern resources of the page, one name-to-id entry each; the /Pattern
				// dictionary is written only when at least one exists. Codes 23 and 25 do the same
				// for fonts and images.
				case 22:
				{
					if (arg is PdfPage)
					{
						foreach(PdfObject item in (arg as PdfPage)._objects)
						{
							if(item.PdfType == PdfObjectTypeEnum.Pattern) 					
								op += string.Format(Globals.DictionaryEntryPattern, item.Name, item.ID);
						}
						if(op != "")
							op = "/Pattern <<\r\n" + op.TrimEnd('\r', '\n') + "\r\n>>\r\n";
					}
					break;
				}
				
				case 23:
				{
					if (arg is PdfPage)
					{
						foreach(PdfObject item in (arg as PdfPage)._objects)
						{
							if(item.PdfType == PdfObjectTypeEnum.Font) 					
								op += string.Format(Globals.DictionaryEntryPattern, item.Name, item.ID);
						}

						if(op != "")
							op = "/Font <<\r\n" + op.TrimEnd('\r', '\n') + "\r\n>>\r\n";
					}
					break;
				}

				// Integers are written space-separated in brackets, so {1, 2, 3} gives "[1 2 3]";
				// an empty array gives an empty string.
				case 24:
				{
					if (arg is Int32[])
					{
						StringBuilder bld = new StringBuilder();
						Array.ForEach<int>(arg as Int32[],(int elem) => 
						{
							bld.AppendFormat($"{elem} ");
						});

						op = bld.ToString();
						if(op != "")
							op ="["+ op.TrimEnd(' ') +"]";
					}
					break;
				}
				
				case 25:
				{
					if (arg is PdfPage)
					{
						foreach(PdfObject item in (arg as PdfPage)._objects)
						{
							if(item.PdfType == PdfObjectTypeEnum.Image) 					
								op += string.Format(Globals.DictionaryEntryPattern, item.Name, item.ID);
						}

						if(op != "")
							op = "/XObject <<\r\n" + op.TrimEnd('\r', '\n') + "\r\n>>\r\n";
					}
					break;
				}
				
				// Graphics state dictionary built by Dictionary2String. Code 27 uses the same
				// helper for hyperlink annotations with plain "id 0 R" entries.
				case 26:
				{
					if (arg is PdfPage)
						op = Tools.Dictionary2String(arg as PdfPage,  Globals.DictionaryEntryPattern, Globals.GSStatDictPattern, PdfObjectTypeEnum.GraphicsState) ;
					break;
				}
				
				case 27:
				{
					if (arg is PdfPage)
						op = Tools.Dictionary2String(arg as PdfPage, "{1} 0 R\r\n", Globals.AnnotsPattern, PdfObjectTypeEnum.Hyperlink) ;
					break;
				}				

				#endregion

				#region Data structures ...
				// Hex stream: BitConverter gives "0A-FF", the dashes are removed to give "0AFF",
				// and the written length is that text's length, 4, not the byte count.
				case 29:
				{
					string hexdata = "";
					long length = 0;

					if(arg is byte[])	
					{
						hexdata = BitConverter.ToString(arg as byte[]);
						hexdata = hexdata.Replace("-","");
						length = hexdata.Length;

					}
					else
						op = "";

					op = string.Format(Globals.StmHexadecimalPattern, length , hexdata );
					break;
				}
				case 30:
				{
					op = string.Empty;
					
					if(arg is byte[])
					{
						// The length written is that of the hex text in the stream body, twice
						// the compressed byte count.
						byte[] ref_bytes = Tools.FlateCompress(arg as byte[]); 
					
						op = string.Format(Globals.Helper, Globals.StmFlatePattern,
							ref_bytes.Length * 2,
							BitConverter.ToString(ref_bytes).Replace("-",""));
					}

					break;
				}
				#endregion
				
				// Unknown codes fall back to ordinary formatting.
				default:
					{
						op = FormatDefault(format, arg, formatProvider);
						break;
					}
			}
			

			return op;
		}
		#endregion
	}
}
