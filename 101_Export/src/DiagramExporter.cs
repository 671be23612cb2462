/*
 * Writes a Diagram to a text file built from an XML template embedded in the assembly. The
 * constructor opens the output file, loads the template and finds the section nodes that later
 * calls append to. ExportItem is called once per shape, link or table. It scales template elements
 * to the item bounds, rotates them and flips Y against the diagram height, then appends the
 * resulting entity strings as child elements; text goes through WriteText, and raster images are
 * saved as separate JPEG files. Entity strings are formatted with the nested ValueFormatter, which
 * maps colors, dash styles and text alignment to output codes and also hands out a running
 * counter. Complete must come last: it walks the template tree, writes the marked nodes and their
 * appended content, and closes the stream.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Xml;
using IxvoTran.Diagramming;
using Convert = IxvoTran.Geometry.Geometry2D.Convert;

/// <summary>
/// Each instance owns one output file. Most methods catch their own exceptions and report failure
/// through a return value and lastError instead of throwing.
/// </summary>
internal sealed class DiagramExporter
	{
		/// <summary>
		/// Counter behind NextId and CurId, guarded by idLock. It is separate from the formatter's
		/// counter that NextNumber advances.
		/// </summary>
		private int nextId;
		/// <summary>
		/// Set only when the constructor finishes without an exception; exposed through IsReady.
		/// </summary>
		private bool ready;
		/// <summary>
		/// Opened by the constructor, written only by GenerateXmlFromTree and Complete, and set to
		/// null once closed.
		/// </summary>
		private StreamWriter writer;
		/// <summary>
		/// Shared by all String.Format calls that build entity text. It also owns the counter
		/// returned by NextNumber, so the order of formatting and numbering calls decides which ids
		/// entities get.
		/// </summary>
		private ValueFormatter formatter;
		private XmlDocument document;
		/// <summary>
		/// Root of the loaded template; SelectNode searches relative to it and GenerateXmlFromTree
		/// starts from it.
		/// </summary>
		private XmlNode rootNode;
		private XmlNode headerNode;
		private XmlNode tablesNode;
		private XmlNode entitiesNode;
		private XmlNode lineTypeNode;
		/// <summary>
		/// Receives nearly every drawn entity: the extents element, outlines, fills, link paths,
		/// text and image placements.
		/// </summary>
		private XmlNode entityNode;
		private XmlNode polylineNode;
		private XmlNode vertexNode;
		/// <summary>
		/// Receives only the image definitions written by WriteImageAligned.
		/// </summary>
		private XmlNode blockNode;
		private Diagram diagram;
		/// <summary>
		/// When true, text becomes one entity per item through WriteText; when false, DrawTextIn
		/// lays the text out inside the item's polygon and writes one entity per laid-out run.
		/// </summary>
		private bool directText;
		/// <summary>
		/// Filled once at construction by ReadScreenDpi and passed as the factor argument of every
		/// ConvertUnits call.
		/// </summary>
		private float screenDpi;
		private object idLock = new object();
		/// <summary>
		/// Only the most recent caught failure is kept, because each catch overwrites it.
		/// </summary>
		private string lastError = "";
		/// <summary>
		/// Passed to ValueFormatter as its scaling factor. It is never reassigned in this class, so
		/// it stays 1.
		/// </summary>
		private float unitScale = 1f;
		/// <summary>
		/// When false, WriteImageAligned reports success without saving or appending anything.
		/// </summary>
		private bool exportImages = true;
		/// <summary>
		/// Combined with the image id into the file name of each saved image.
		/// </summary>
		private string imageFolder = "";
		private string imageName = "";

		/// <summary>
		/// Exceptions never escape: any failure sets ready to false, stores the message in
		/// lastError and closes the writer. The output file has already been created or truncated
		/// by that point.
		/// </summary>
		public DiagramExporter(string fileName, Diagram diagram,
			bool exportGeometry, bool exportImages,
			string imageFolder, string imageName)
		{
			try
			{
				// The file is opened for overwrite right away, so it exists even when the template
				// load below fails.
				writer = new StreamWriter(
					fileName, false, System.Text.Encoding.ASCII);

				directText = exportGeometry;
				this.exportImages = exportImages;
				// The formatter must exist before the extents element is formatted further down,
				// and before any export call.
				formatter = new ValueFormatter(unitScale, ResourceStrings.es(35158));
				this.diagram = diagram;
				this.imageFolder = imageFolder;
				this.imageName = imageName;
				document = new XmlDocument();

				// Any failure while reading or parsing the template, including the explicit
				// checks, is replaced by one generic message, so lastError does not tell which
				// step failed.
				try
				{
					using var xmlReader = new StreamReader(
						Assembly.GetExecutingAssembly().GetManifestResourceStream(
							ResourceStrings.es(35223)), System.Text.Encoding.ASCII);

					if (xmlReader == null)
					{
						throw new Exception(ResourceStrings.es(34913));
					}

					string xml = xmlReader.ReadToEnd();

					// An empty resource is reported with its own message instead of letting
					// LoadXml fail on it.
					if (xml == "")
					{
						throw new Exception(ResourceStrings.es(34903));
					}

					document.LoadXml(xml);
					// ReadScreenDpi returns a long, which is stored here as a float.
					screenDpi = ReadScreenDpi();
				}
				catch (Exception)
				{
					throw new Exception(ResourceStrings.es(34874));
				}

				// rootNode must be assigned before the SelectNode calls, which search relative to
				// this field.
				rootNode = document.DocumentElement;

				if (rootNode == null)
				{
					throw new Exception(ResourceStrings.es(34835));
				}

				// SelectNode throws when a path matches nothing; the outer catch then leaves the
				// exporter not ready.
				SelectNode(ResourceStrings.es(34821), ref headerNode);
				SelectNode(ResourceStrings.es(35068), ref tablesNode);
				SelectNode(ResourceStrings.es(35063), ref entitiesNode);
				SelectNode(ResourceStrings.es(35041), ref lineTypeNode);
				SelectNode(ResourceStrings.es(35026), ref vertexNode);
				SelectNode(ResourceStrings.es(35023), ref polylineNode);
				SelectNode(ResourceStrings.es(35014), ref entityNode);
				SelectNode(ResourceStrings.es(35007), ref blockNode);

				// The extents element is appended to entityNode before any item is exported. Its
				// values are the diagram width and height and the background color, which falls
				// back to white.
				XmlNode gm = entityNode.AppendChild(
					document.CreateNode(XmlNodeType.Element, ExtentsNodeName, ""));

				if (gm != null)
				{
					gm.InnerText = String.Format(formatter, ResourceStrings.es(34999),
						0, 0, diagram.Bounds.Width,
						0, 0, diagram.Bounds.Height,
						diagram.Bounds.Width, diagram.Bounds.Height,
						ToColor(diagram.EffectiveBackBrush, Color.White),
						ExtentsNodeName, 99);
				}

				ready = true;
			}
			catch (Exception e)
			{
				ready = false;
				lastError = e.Message;
				if (writer != null)
				{
					writer.Close();
					writer = null;
				}
			}
		}

		[System.Security.SecuritySafeCritical]
		internal long ReadScreenDpi()
		{
			// Reads device capability index 88 from the active window's device context and
			// releases the context before returning. When no window is active, GetActiveWindow
			// returns 0 and GetDC(0) gives the screen's context.
			nint window = NativeMethods.GetActiveWindow();
			nint dc = NativeMethods.GetDC(window);
			long ppi = NativeMethods.GetDeviceCaps(dc, 88);

			NativeMethods.ReleaseDC(window, dc);

			return ppi;
		}

		/// <summary>
		/// Reduces a brush to one color, tested in this order: a solid brush gives its color, a
		/// linear gradient the average of its first two colors, a path gradient its center color
		/// and a hatch its background color. A null brush or any other brush type gives the
		/// default.
		/// </summary>
		private Color ToColor(IxvoTran.Drawing.Brush brush, Color transparentBrushDefaultValue)
		{
			if (brush != null)
			{
				IxvoTran.Drawing.SolidBrush sb = brush as IxvoTran.Drawing.SolidBrush;

				if (sb != null)
				{
					return sb.Color;
				}

				IxvoTran.Drawing.LinearGradientBrush lb = brush as IxvoTran.Drawing.LinearGradientBrush;

				if (lb != null)
				{
					return AverageColor(lb.LinearColors[0], lb.LinearColors[1]);
				}

				IxvoTran.Drawing.PathGradientBrush pb = brush as IxvoTran.Drawing.PathGradientBrush;

				if (pb != null)
				{
					return pb.CenterColor;
				}

				IxvoTran.Drawing.HatchBrush hb = brush as IxvoTran.Drawing.HatchBrush;

				if (hb != null)
				{
					return hb.BackgroundColor;
				}
			}

			return transparentBrushDefaultValue;
		}

		/// <summary>
		/// The pen's brush takes priority over pen.Color, so a pen whose brush is of an unhandled
		/// type yields the fallback rather than pen.Color.
		/// </summary>
		private Color ToColor(IxvoTran.Drawing.Pen pen, Color fallback)
		{
			if (pen == null)
			{
				return fallback;
			}

			if (pen.Brush != null)
			{
				return ToColor(pen.Brush, fallback);
			}

			return pen.Color;
		}

		/// <summary>
		/// A null source or target unit is replaced by fallback before MeasureUnit.Convert does the
		/// conversion.
		/// </summary>
		public static double ConvertUnits(
			double value,
			MeasureUnit source,
			MeasureUnit target,
			MeasureUnit fallback,
			float factor)
		{
			if (source == null)
			{
				source = fallback;
			}

			if (target == null)
			{
				target = fallback;
			}

			return source.Convert(value, target, null);
		}

		/// <summary>
		/// Searches all 256 palette entries for the smallest sum of absolute RGB differences; alpha
		/// is ignored. Because the test is &lt;=, ties go to the later index: pure white matches
		/// entries 0, 7 and 255 exactly, and 255 is returned.
		/// </summary>
		public static int NearestPaletteIndex(Color color)
		{
			int index = 0;
			int value = 0;
			int temp = 0;

			for (int i = 0; i < 256; i++)
			{
				value =
					Math.Abs(color.R - palette[i].R) +
					Math.Abs(color.G - palette[i].G) +
					Math.Abs(color.B - palette[i].B);

				// if this is the first color
				if (i == 0)
				{
					temp = value;
				}

				// if this is the closest match
				if (value <= temp)
				{
					// memo it
					temp = value;
					index = i;
				}
			}

			return index;
		}

		/// <summary>
		/// Adds a header element, serializes the whole template tree, then writes a trailing string
		/// and closes the file. The result reports only whether tree generation succeeded. Call
		/// this last, since the writer is null afterwards. AddChildElement runs outside any try
		/// block, so its exceptions reach the caller.
		/// </summary>
		public bool Complete()
		{
			AddChildElement(headerNode, ResourceStrings.es(35599), string.Format(formatter, ResourceStrings.es(35588), 0));
			bool written = GenerateXmlFromTree(rootNode);

			// dump the contents of the writer down to the file
			if (writer != null)
			{
				writer.Write(ResourceStrings.es(35822));
				writer.Flush();
				writer.Close();
				writer = null;
			}

			return written;
		}

		public bool IsReady()
		{
			return ready;
		}

		public string GetLastError()
		{
			return lastError;
		}

		/// <summary>
		/// Builds entity text by repeating one format per point or segment. Lines emits n-1
		/// segments for n points, and ClosedLines adds the segment from the last point back to the
		/// first. Polyline and Outline emit one vertex record per point, and Beziers and Flattened
		/// one record per control point. Null or empty input, or a kind that reaches the default
		/// branch, returns an empty string with the reason in lastError.
		/// </summary>
		public string SerializePath(PointF[] points,
			Color color,
			string strLayer,
			PathKind type,
			DashStyle dashStyle,
			float penThickness)
		{
			string strDxfSetOfProperties = "";

			try
			{
				if (points == null)
				{
					throw new Exception(ResourceStrings.es(35815));
				}

				if (points.Length == 0)
				{
					throw new Exception(ResourceStrings.es(35788));
				}

				// Closure is decided by exact equality of the first and last point, and only the
				// Polyline wrapper uses it.
				bool IsClosed = points[0] == points[points.Length - 1];
				long numPoints;

				// Segment kinds pair point i with point i + 1, so the loop must stop one point
				// short of the end.
				if (type == PathKind.Lines
					|| type == PathKind.ClosedLines)
				{
					numPoints = (points.Length - 1);
				}
				else
				{
					numPoints = (points.Length);
				}

				// for all points in the list
				for (int i = 0; i < numPoints; i++)
				{
					switch (type)
					{
						// of the selected type
						case PathKind.Lines:
						case PathKind.ClosedLines:
							strDxfSetOfProperties +=
								String.Format(formatter, ResourceStrings.es(35754),
									color, strLayer,
									points[i].X, points[i].Y,
									points[i + 1].X, points[i + 1].Y,
									dashStyle);
							break;
						case PathKind.Beziers:
							strDxfSetOfProperties +=
								String.Format(formatter, ResourceStrings.es(35368),
									points[i].X, points[i].Y,
									strLayer, 16,
									color, dashStyle);
							break;
						case PathKind.Flattened:
							strDxfSetOfProperties +=
								String.Format(formatter, ResourceStrings.es(35368),
									points[i].X, points[i].Y,
									strLayer, penThickness,
									color);
							break;
						case PathKind.Polyline:
						case PathKind.Outline:
							strDxfSetOfProperties +=
								String.Format(formatter, ResourceStrings.es(35510),
									points[i].X,
									points[i].Y);
							break;
						default:
							throw new Exception(ResourceStrings.es(35481));
					} // switch
				} // for

				// if we need to produce a closing line
				if (type == PathKind.ClosedLines)
				{
					strDxfSetOfProperties +=
						String.Format(formatter, ResourceStrings.es(35754),
							color, strLayer,
							points[(points.Length - 1)].X,
							points[(points.Length - 1)].Y,
							points[0].X, points[0].Y,
							dashStyle);
				}

				// if need to account for ending vertices
				if (type == PathKind.Polyline)
				{
					// Polyline wraps the vertex records in a header that carries the point count
					// and an open or closed marker.
					strDxfSetOfProperties =
						String.Format(formatter, ResourceStrings.es(35460),
							color, strLayer, points.Length,
							strDxfSetOfProperties,
							(IsClosed ? ResourceStrings.es(36110) :
								ResourceStrings.es(36104)),
							dashStyle);
				}

				// if we need to account for ending vertices
				if (type == PathKind.Beziers)
				{
					// Beziers also flattens the control points with GDI+ and appends the flattened
					// points after the control-point records, serialized recursively as Flattened
					// with thickness 8. AddBeziers needs 3n+1 points; other counts throw, and the
					// catch then returns an empty string.
					System.Drawing.Drawing2D.GraphicsPath gp =
						new System.Drawing.Drawing2D.GraphicsPath(
							FillMode.Winding);

					gp.AddBeziers(points);
					gp.Flatten();

					PointF[] pts = gp.PathData.Points;

					strDxfSetOfProperties =
						String.Format(
							formatter, ResourceStrings.es(36108),
							strLayer, color,
							strDxfSetOfProperties,
							SerializePath(pts, color, strLayer,
								PathKind.Flattened,
								dashStyle, 8f), dashStyle);

					gp.Dispose();
				}
			}
			catch (Exception e)
			{
				strDxfSetOfProperties = "";
				lastError = e.Message;
			}

			return strDxfSetOfProperties;
		}

		/// <summary>
		/// Copies the points and flips each Y against the diagram height (y' = Height - y). For
		/// example, height 200 and y 50 give 150. On an exception, whatever array was built so far,
		/// or null, is returned.
		/// </summary>
		private PointF[] BuildAbsolutePoints(PointCollection points)
		{
			PointF[] output = null;

			try
			{
				output = new PointF[points.Count];

				for (int i = 0; i < points.Count; i++)
				{
					output[i] = points[i];

					output[i].Y =
						diagram.Bounds.Height - points[i].Y;
				}
			}
			catch (Exception e)
			{
				lastError = e.Message;
			}

			return output;
		}

		/// <summary>
		/// A node is marked when it carries one specific attribute. Only marked nodes get tags from
		/// GenerateXmlFromTree and are descended into. Nodes without an attribute collection, such
		/// as text nodes, return false.
		/// </summary>
		public static bool HasMarkAttribute(XmlNode node)
		{
			bool fResult = false;

			try
			{
				// if there are no attributes, just exit
				if
				(
					(node.Attributes != null)
					&&
					(node.Attributes[ResourceStrings.es(35948)] != null)
				)
				{
					fResult = true;
				}
			}
			catch (Exception)
			{
				fResult = false;
			}

			return fResult;
		}

		/// <summary>
		/// Dispatches on item type. Shapes and tables append all their entities directly; links
		/// also append theirs and return the serialized path. Shapes return the text built for
		/// their decorations, and tables return null because they never assign it. An unsupported
		/// type or an uncaught failure also returns null, with lastError set.
		/// </summary>
		public string ExportItem(DiagramItem item)
		{
			string strEntity = null;
			RectangleF rcBounds;
			Color colBkgnd;
			GraphicsPath gpBorder;

			RectangleF rcLoc = RectangleF.Empty;

			try
			{
				if (item is ShapeNode)
				{
					var shape = item as ShapeNode;
					gpBorder = new GraphicsPath(FillMode.Winding);

					strEntity = "";

					// Fill color for the outline; SkyBlue is used when the brush yields no color.
					colBkgnd = ToColor(shape.EffectiveBrush,
						Color.SkyBlue);

					WriteDecorations(shape, 0f, ref gpBorder, ref strEntity,
						shape.Shape.Outline, colBkgnd, shape.RuntimeIndex);

					// Reset because WriteDecorations appends to the string it is given. Without
					// the reset, the outline text would be appended again under the decorations
					// key.
					strEntity = "";

					// Decorations are drawn into the same gpBorder path. Color.Transparent has
					// zero alpha, so no fill entity is written for them, and their key uses a
					// fresh NextId.
					WriteDecorations(
						shape,
						0f,
						ref gpBorder,
						ref strEntity,
						shape.Shape.Decorations,
						Color.Transparent,
						NextId);

					try
					{
						if (shape.Shape.ShapeDecorations != null)
						{
							// Each shape decoration gets its own path, fill mode and fill color,
							// and its own NextId key.
							foreach (ShapeDecoration slyle in shape.Shape.ShapeDecorations)
							{
								string strPath = "";
								GraphicsPath gp = new GraphicsPath(slyle.FillMode);

								WriteDecorations(
									shape,
									0f,
									ref gp,
									ref strPath,
									slyle.Elements,
									ToColor(slyle.Brush, Color.SkyBlue),
									NextId);

								gp.Dispose();
							}
						}
					}
					catch (Exception)
					{
						// decorations are not critical content
					}

					// if there is an image to export
					if (shape.Image != null)
					{
						// The image is cloned because WriteImageAligned may repaint transparent
						// pixels; this keeps the shape's own image unchanged.
						using (Image imageCopy = shape.Image.Clone() as Image)
						{
							WriteImageAligned(shape.Bounds,
								imageCopy, NextNumber(), shape.ImageAlign,
								ToColor(diagram.EffectiveBackBrush,
								Color.White));
						}
					}

					DrawTextOf(shape);

					if (gpBorder != null)
					{
						gpBorder.Dispose();
					}
				}
				else if
				(
					item is DiagramLink
				)
				{
					// standard export
					DiagramLink lnk = (item as DiagramLink);

					// get the pen
					IxvoTran.Drawing.Pen pen = lnk.EffectivePen;

					// The control points go through BuildAbsolutePoints for the Y flip. Bezier
					// links are serialized as Beziers and every other link shape as straight
					// segments.
					strEntity = SerializePath(
						BuildAbsolutePoints(lnk.ControlPoints),
						ToColor(pen, Color.Black),
						LinkLayer,
						lnk.Shape == LinkShape.Bezier ?
							PathKind.Beziers : PathKind.Lines,
						pen.DashStyle, pen.Width);

					AppendShapeElement(
						String.Format(ResourceStrings.es(35931), item.RuntimeIndex),
						strEntity);

					DrawTextOf(lnk);

					// Link end shapes are exported after the text, in this order: base, head, then
					// one per segment.
					DrawBaseShape(lnk);
					DrawHeadShape(lnk);
					DrawIntermediateShapes(lnk);
				}
				else if (item is TableNode)
				{
					// Cells already covered by an earlier cell's row or column span are kept here,
					// so each spanned cell is drawn only once.
					ArrayList alCell = new ArrayList();
					TableNode tn = (item as TableNode);
					IxvoTran.Drawing.Pen pen = tn.EffectivePen;

					rcBounds = tn.Bounds;

					float x, y, w, z;
					float cx = 0f;
					float cz;

					int rowIndex = tn.CurrentScrollRow;
					int columnIndex = 0;

					int stars = 0;

					float sum = 0f;

					// Counts auto-width columns and sums the fixed widths. For example, with
					// bounds width 100, fixed columns of 30 and 30 and two auto columns, sum is
					// 60, stars is 2, and an auto column that starts a cell gets (100 - 60) / 2 =
					// 20.
					foreach (TableNode.Column column in tn.Columns)
					{
						if (column.ColumnStyle == ColumnStyle.AutoWidth)
						{
							stars++;
						}
						else
						{
							sum += column.Width;
						}
					} // foreach

					x = rcBounds.X;
					y = rcBounds.Y;
					w = rcBounds.Width;

					colBkgnd = ToColor(tn.EffectiveBrush,
						Color.LightGray);

					// The whole table background is written first, with a transparent stroke, so
					// cell and frame entities follow it.
					BuildDxfXmlNodeEntityRectangle(rcBounds,
						tn.RuntimeIndex, Color.Transparent, colBkgnd, pen.DashStyle);

					if (tn.CaptionHeight != 0)
					{
						DrawTextOf(tn);
						rcLoc = new RectangleF(x, y, w,
							tn.CaptionHeight);
					}

					y += tn.CaptionHeight;

					// Rows start at the current scroll row, so rows scrolled out above are not
					// exported.
					while (rowIndex < tn.Rows.Count)
					{
						// get the previous row height
						cz = (rowIndex == tn.CurrentScrollRow
							? 0 :
							tn.Rows[rowIndex - 1].Height);

						// add the heights
						y += cz;

						// if we are too much in the bottom
						if (y > rcBounds.Bottom - cz)
						{
							// The loop stops at the first row whose top, after adding the previous
							// row's height, lies below the bottom minus that height. For example,
							// with bottom 100 and a previous height of 20, a row starting at y 85
							// ends the loop.
							break;
						}

						while (columnIndex < tn.Columns.Count)
						{
							// get the previous column width
							if (columnIndex != 0)
							{
								// x advances by the stored Width of the previous column,
								// auto-width columns included.
								x += tn.Columns[(columnIndex - 1)].Width;
							}

							TableNode.Cell crCell =
								tn[columnIndex, rowIndex];

							if (!alCell.Contains(crCell))
							{
								float csumY = 0f;
								RectangleF rcCell;

								// Walks the span: the heights of all spanned rows add up in csumY.
								// cx is rebuilt for each spanned row, so the cell width comes from
								// the last one.
								for (int k = rowIndex; k < rowIndex + crCell.RowSpan; k++)
								{
									csumY += tn.Rows[k].Height;
									cx = 0f;

									bool fartst = true;

									for (int ch = columnIndex; ch < columnIndex + crCell.ColumnSpan; ch++)
									{
										// Only the first column of a span whose starting column is
										// auto-width takes the share of free width; the other
										// spanned columns add their stored Width.
										if (tn.Columns[columnIndex].ColumnStyle == ColumnStyle.AutoWidth
											&& fartst == true)
										{
											float avail = rcBounds.Width - sum;
											float weight = stars;

											z = avail / weight;

											// only the first auto-width column shares the free width
											fartst = false;
										}
										else
										{
											z = tn.Columns[ch].Width;
										}

										// increase x-axis offset
										cx += z;

										// reserve cell location
										// to avoid overdrawing
										int i = ch;
										int j = k;

										// Every spanned cell, this one included, is recorded so
										// later iterations skip it.
										alCell.Add(tn[i, j]);
									}
								}

								// With no auto-width columns, the last column absorbs the leftover
								// width. For example, bounds 100 with fixed columns of 30 and 30
								// give the last cell a width of 30 + 40 = 70.
								if (stars == 0
									&& columnIndex == tn.Columns.Count - 1)
								{
									cx += rcBounds.Width - sum;
								}

								rcCell = new RectangleF(x, y, cx, csumY);

								// if frame is to be exported
								Color opt;

								// With no cell frame, the stroke is transparent, so
								// BuildDxfXmlNodeEntityRectangle writes only the fill.
								if (tn.CellFrameStyle
									== CellFrameStyle.None)
								{
									opt = Color.Transparent;
								}
								else
								{
									opt = ToColor(pen, Color.Black);
								}

								BuildDxfXmlNodeEntityRectangle(
									rcCell,
									tn.RuntimeIndex,
									opt,
									colBkgnd,
									pen.DashStyle);

								DrawTextIn(crCell, tn, rcCell);

								if (crCell.Image != null)
								{
									// Cloned for the same reason as shape images:
									// WriteImageAligned may repaint the pixels it receives.
									using (Image imageCopy = crCell.Image.Clone() as Image)
									{
										WriteImageAligned(rcCell,
											imageCopy,
											NextNumber(), crCell.ImageAlign,
											ToColor(tn.EffectiveBrush,
											Color.LightGray));
									}
								}
							} // cell duplicated or not

							columnIndex++;
						} // while columns

						// start again from first column
						x = rcBounds.X;
						columnIndex = 0;

						rowIndex++;
					} // while rows

					// additional header section
					if (tn.CaptionHeight != 0)
					{
						BuildDxfXmlNodeEntityRectangle(rcLoc,
							tn.RuntimeIndex,
							ToColor(pen, Color.Black),
							Color.Transparent,
							pen.DashStyle);
					}

					// draw the outline as last one
					BuildDxfXmlNodeEntityRectangle(rcBounds,
						tn.RuntimeIndex,
						ToColor(pen, Color.Black),
						Color.Transparent,
						pen.DashStyle);
				} // table
				else
				{
					throw new Exception(ResourceStrings.es(35927));
				}
			}
			catch (Exception e)
			{
				strEntity = null;
				lastError = e.Message;
			}

			return strEntity;
		}

		/// <summary>
		/// Appends under entityNode, which receives every drawn entity.
		/// </summary>
		public bool AppendShapeElement(string name,
			string data)
		{
			return AppendElement(name, data, entityNode);
		}

		/// <summary>
		/// Appends under blockNode; WriteImageAligned uses it for image definitions.
		/// </summary>
		public bool AppendLinkElement(string name,
			string data)
		{
			return AppendElement(name, data, blockNode);
		}

		/// <summary>
		/// Creates an element named strKey under the given node, with strEntity as its text. A null
		/// or empty key or entity returns false with lastError set, so an empty path string
		/// produces no element. A key that is not a valid XML name makes CreateNode throw, which is
		/// also caught.
		/// </summary>
		public bool AppendElement(string strKey,
			string strEntity,
			XmlNode rootNode)
		{
			bool fResult = false;

			try
			{
				if (strKey == null)
				{
					throw new Exception(ResourceStrings.es(35882));
				}

				if (strKey == "")
				{
					throw new Exception(ResourceStrings.es(35882));
				}

				if (strEntity == null)
				{
					throw new Exception(ResourceStrings.es(35862));
				}

				if (strEntity == "")
				{
					throw new Exception(ResourceStrings.es(35862));
				}

				XmlNode xnNode = rootNode.AppendChild(
					this.document.CreateNode(XmlNodeType.Element, strKey, "")
				);

				if (xnNode != null)
				{
					xnNode.InnerText = strEntity;
					fResult = true;
				}
			}
			catch (Exception e)
			{
				fResult = false;
				lastError = e.Message;
			}

			return fResult;
		}

		/// <summary>
		/// Returns null for nodes with any of three names, so GenerateXmlFromTree writes no tag for
		/// them; otherwise returns the attribute value. A missing attribute throws on .Value and
		/// yields "", which the caller replaces with a default tag text.
		/// </summary>
		private string GetXmlNodeAttribute(
			XmlNode rootNode,
			string attributeName)
		{
			string output = null;

			try
			{
				if (rootNode.Name == ResourceStrings.es(36083))
				{
					return null;
				}

				if (rootNode.Name == ResourceStrings.es(36073))
				{
					return null;
				}

				if (rootNode.Name == ResourceStrings.es(36066))
				{
					return null;
				}

				if (rootNode.Attributes != null)
				{
					output = rootNode.Attributes[attributeName]
						.Value.ToString();
				}
			}
			catch (Exception e)
			{
				output = "";
				lastError = e.Message;
			}

			return output;
		}

		/// <summary>
		/// Counts, recursively, the leaf nodes with non-empty inner text. For example, an element
		/// holding two appended entries and one empty element counts 2, because each entry's text
		/// node is a leaf. GenerateXmlFromTree uses the count so marked sections without content
		/// get no tags.
		/// </summary>
		private long GetXmlNodeContentLength(XmlNode rootNode)
		{
			long length = 0;

			try
			{
				// content of this level
				if (rootNode == null)
				{
					return length;
				}

				// terminal XML node
				if (rootNode.ChildNodes.Count == 0)
				{
					if (rootNode.InnerText != "")
					{
						length++;
					}

					// now stop iterating into this XML node
					return length;
				}

				foreach (XmlNode child in rootNode.ChildNodes)
				{
					length += GetXmlNodeContentLength(child);
				}
			}
			catch (Exception)
			{
			}

			// return the total sum of all
			return length;
		}

		/// <summary>
		/// A marked node with content is wrapped in an opening tag built from one attribute and a
		/// closing tag built from another, with defaults when they are empty. A marked node with
		/// element children is descended into. An unmarked leaf, or an unmarked node whose first
		/// child is text, writes its InnerText; other unmarked nodes are neither written nor
		/// descended into. Appended entries therefore reach the file only below an unbroken chain
		/// of marked nodes from the root.
		/// </summary>
		private bool GenerateXmlFromTree(XmlNode rootNode)
		{
			string attributeValue = "";
			bool isNormalNode;
			bool considerNodeSterility;
			bool fResult = true;

			if (rootNode == null)
			{
				return false;
			}

			// tag processing/output if any
			try
			{
				// definition of the node type
				isNormalNode = false;

				considerNodeSterility = HasMarkAttribute(rootNode);

				if (rootNode.ChildNodes.Count == 0)
				{
					isNormalNode = true;
				}
				else if (rootNode.FirstChild.NodeType == XmlNodeType.Text)
				{
					isNormalNode = true;
				}

				if (considerNodeSterility && GetXmlNodeContentLength(rootNode) != 0)
				{
					// read the tag if it is there
					attributeValue = GetXmlNodeAttribute(rootNode, ResourceStrings.es(36070));
					if (attributeValue != null)
					{
						attributeValue = String.Format(
							ResourceStrings.es(36057),

							(attributeValue == "" ?
								ResourceStrings.es(36046) : attributeValue),
							rootNode.Name.ToString().ToUpper()
						);

						if (GetXmlNodeContentLength(rootNode) != 0)
						{
							writer.Write(attributeValue);
						}
					}
				}

				if (isNormalNode)
				{
					// A marked leaf writes only its Value, and not when GetXmlNodeAttribute
					// returned null for its name.
					if (considerNodeSterility)
					{
						if (
							(attributeValue != null)
							&&
							(rootNode.Value != null)
							)
						{
							attributeValue = (rootNode.Value.ToString());
							writer.Write(attributeValue);
						}
					}
					else
					{
						if (rootNode.InnerText != "")
						{
							writer.Write(rootNode.InnerText);
						}
					}
				}
				else
				{
					if (considerNodeSterility)
					{
						// recall all the children nodes
						foreach (XmlNode child in rootNode.ChildNodes)
						{
							// A failing child marks the whole result false, but its siblings are
							// still written.
							if (!GenerateXmlFromTree(child))
								fResult = false;
						}
					}
				}

				// The closing tag uses a second attribute, with its own default when that
				// attribute is empty.
				if (considerNodeSterility && GetXmlNodeContentLength(rootNode) != 0)
				{
					// read the tag if it is there
					attributeValue = GetXmlNodeAttribute(rootNode, ResourceStrings.es(36038));

					if (attributeValue != null)
					{
						attributeValue = String.Format(ResourceStrings.es(36024), (
							attributeValue == "" ?
							ResourceStrings.es(36017) : attributeValue));

						writer.Write(attributeValue);
					}
				}
			}
			catch (Exception e)
			{
				fResult = false;
				lastError = e.Message;
			}

			return fResult;
		}

		/// <summary>
		/// Unlike AppendElement, this throws instead of returning false, and it accepts empty text.
		/// </summary>
		public bool AddChildElement(
			XmlNode xnRootItem,
			string strKey,
			string strEntity)
		{
			XmlNode xnNode = null;

			xnNode =
				xnRootItem.AppendChild(
					document.CreateNode(XmlNodeType.Element, strKey, ""));

			if (xnNode != null)
			{
				xnNode.InnerText = strEntity;
			}
			else
			{
				throw new Exception(
					string.Format(
						ResourceStrings.es(36008), strKey
					)
				);
			}

			return true;
		}

		/// <summary>
		/// Covers shapes, links and table captions; a cell needs DrawTextIn with its table and its
		/// rectangle.
		/// </summary>
		public bool DrawTextOf(object item)
		{
			return DrawTextIn(item, null, RectangleF.Empty);
		}

		// with 'rcLoc' being the actual cell location inside the table
		public bool DrawTextIn(object item, object parent, RectangleF rcLoc)
		{
			PointF[] ptPath = null;
			IxvoTran.Text.LayoutOptions va;
			IxvoTran.Text.DrawTextHint hint;
			IxvoTran.Text.PlainText txt;
			System.Drawing.SolidBrush sb;

			float pivot = 0f;

			bool result = false;
			GraphicsPath gp = null;

			try
			{
				gp = new GraphicsPath(FillMode.Winding);

				// common switch factors
				string text;
				Color color;
				long index;
				RectangleF bounds;
				Font font;
				StringFormat sf;

				// common paths
				if (item is ShapeNode)
				{
					var shape = item as ShapeNode;

					if (shape == null)
					{
						return false;
					}

					text = shape.PlainText;

					color = ToColor(shape.EffectiveTextBrush, Color.Black);
					index = shape.RuntimeIndex;
					bounds = shape.Bounds;
					font = shape.EffectiveFont;
					sf = shape.TextFormat;
					pivot = shape.RotationAngle;

					if (directText == false)
					{
						// In layout mode the polygon is the shape's text area or outline, rotated
						// but not Y-flipped, so it shares diagram coordinates with bounds.
						GetShapePath(
							shape,
							0f,
							ref gp);

						ptPath = (PointF[])gp.PathPoints.Clone();
					}
				}
				else if (item is TableNode.Cell)
				{
					// the cell and its caption
					TableNode.Cell ce = (item as TableNode.Cell);

					if (ce == null)
					{
						return false;
					}

					// the table with its shared font
					TableNode ct = (parent as TableNode);

					if (ct == null)
					{
						return false;
					}

					// if the item is not already located
					if (rcLoc == RectangleF.Empty)
					{
						return false;
					}

					text = ce.PlainText;

					color = ToColor(ce.TextBrush, Color.Black);
					// Cells and captions have no runtime index, so they take a fresh formatter
					// counter value as their id.
					index = NextNumber();
					// A cell's own font wins; otherwise the table's effective font is used.
					font = (ce.Font != null ? ce.Font : ct.EffectiveFont);
					sf = ce.TextFormat;
					pivot = 0f;

					if (directText == false)
					{
						GetRectanglePath(rcLoc, ref gp);
						ptPath = (PointF[])gp.PathPoints.Clone();
					}

					bounds = rcLoc;
				}
				else if (item is DiagramLink)
				{
					DiagramLink lo = item as DiagramLink;

					if (lo == null)
					{
						return false;
					}

					text = lo.Text;
					color = ToColor(lo.EffectiveTextBrush, Color.Black);
					index = lo.RuntimeIndex;
					font = lo.EffectiveFont;
					sf = diagram.TextFormat;

					var clr = ToColor(lo.EffectiveTextBrush, Color.Black);

					// Link text is placed by measuring it with a Graphics of the active window.
					using (System.Drawing.Graphics xg = System.Drawing.Graphics.FromHwnd(
						GetActiveWindowHandle()))
					{
						rcLoc = BuildDxfXmlNodeTextSpace(
							xg,
							lo.Shape,
							lo.TextStyle,
							lo.ControlPoints,
							clr,
							lo.SegmentCount,
							lo.Text,
							lo.EffectiveFont,
							ref pivot);
					}

					bounds = rcLoc;

					if (directText == false)
					{
						// text space model is 1 unit narrower
						// so make it 1 unit wider
						rcLoc.Width += 1;
						rcLoc.Height += 1;

						bounds = rcLoc;

						// text pivot also need adjusting
						if (pivot != 0f)
						{
							// For example, a pivot of 30 becomes 330; zero is left as is.
							pivot = 360f - pivot;
						}

						GetRectanglePath(rcLoc, ref gp);
						ptPath = (PointF[])gp.PathPoints.Clone();
					}
				} // diagramming link caption
				else if (item is TableNode)
				{
					var table = item as TableNode;

					if (table == null)
					{
						return false;
					}

					text = table.CaptionPlainText;

					color = ToColor(table.EffectiveCaptionBrush, Color.Black);
					index = NextNumber();

					rcLoc =
						new RectangleF(
							table.Bounds.X,
							table.Bounds.Y,
							table.Bounds.Width,
							table.CaptionHeight);

					bounds = rcLoc;

					font = table.EffectiveFont;
					sf = table.CaptionFormat;
					pivot = 0f;

					if (directText == false)
					{
						GetRectanglePath(rcLoc, ref gp);
						ptPath = (PointF[])gp.PathPoints.Clone();
					}
				}
				else // if it is none
				{
					return false;
				} // specific paths

				if (text == "")
				{
					// the caption is empty, no further
					// export is needed
					return true;
				}

				// complement the most common
				if (font == null)
				{
					font = diagram.Font;
				}

				// direct export
				if (directText == true)
				{
					// fPoints true selects WriteText's format that anchors the text at its center
					// point.
					return WriteText(
						index,
						bounds,
						text,
						color,
						font,
						sf,
						true,
						pivot,
						false);
				} // export

				// polygonal export

				var layout = new IxvoTran.Text.Layout();
				sb = new System.Drawing.SolidBrush(color);
				va = new IxvoTran.Text.LayoutOptions();

				// The font is rebuilt in the diagram's measure unit, so layout sizes use the same
				// units as the geometry.
				double font_size = ConvertUnits(
					font.Size,
					MeasureUnit.FromGraphicsUnit(font.Unit),
					diagram.MeasureUnit, diagram.MeasureUnit, screenDpi);

				font = new Font(
					font.FontFamily,
					(float)font_size,
					font.Style,
					diagram.MeasureUnit.ToGraphicsUnit());

				IxvoTran.Drawing.IGraphics graphics = diagram.CreateMeasureGraphics();

				// The hint carries the brush, format, bounds and rotation to OnDrawText, with two
				// ids derived from index (index * 100 and index).
				hint = new RotatedTextHint(
					graphics, font, sb, sf,
					false,
					null,
					bounds,
					index * 100,
					index,
					pivot);

				va.Alignment = sf.Alignment;
				va.LineAlignment = sf.LineAlignment;

				txt = new IxvoTran.Text.PlainText();
				((IxvoTran.Text.Text)txt).Setup(text, graphics, font);

				// The polygon is shifted so the top-left of bounds becomes the origin, and the
				// layout positions are relative to it.
				layout.LayoutInPolygon(
					txt,
					ShiftTo(ptPath, bounds),
					va, graphics, font);

				// Draw calls OnDrawText once for each laid-out run, passing the hint built above.
				layout.Draw(0f, 0f, new IxvoTran.Text.RenderTextCallback(OnDrawText), hint);

				((IDisposable)graphics).Dispose();
				sb.Dispose();
				font.Dispose();

				result = true;
			}
			catch (Exception e)
			{
				result = false;
				lastError = e.Message;
			}
			finally
			{
				// The polygon path is disposed on every exit, including the early returns.
				if (gp != null) gp.Dispose();
			}

			return result;
		}

		/// <summary>
		/// Adds the location of the hint's rectangle back to each run rectangle and takes the brush
		/// color when the brush is solid, black otherwise. The hint's TextId is post-incremented,
		/// so each run gets its own key.
		/// </summary>
		internal void OnDrawText(
			string text,
			RectangleF rect,
			IxvoTran.Text.DrawTextHint hint)
		{
			if (hint == null)
			{
				return;
			}

			RotatedTextHint dh = hint as RotatedTextHint;

			rect.Offset(dh.Rect.Location);

			// no color derived but black
			Color color = Color.Black;

			System.Drawing.SolidBrush sb = (hint.Brush as System.Drawing.SolidBrush);

			// if the brush is indeed solid brush
			if (sb != null)
			{
				color = sb.Color;
			}

			WriteText(
				dh.TextId++,
				rect,
				text,
				color,
				dh.Font,
				dh.Format,
				false,
				dh.RotationAngle,
				false);
		}

		// plain text client export
		public bool WriteText(
			long id,
			RectangleF rcArea,
			string strText,
			Color clrValue,
			Font fntFont,
			StringFormat fmStringFormat,
			bool fPoints,
			float rotationAngle,
			bool isPointText)
		{
			// avoid bad export
			if (strText == "")
			{
				return false;
			}

			if (strText == null)
			{
				return false;
			}

			// ensure existence
			if (fntFont == null)
			{
				fntFont = diagram.Font;
			}

			try
			{
				double size = ConvertUnits(
					fntFont.Size,
					MeasureUnit.FromGraphicsUnit(fntFont.Unit),
					diagram.MeasureUnit,
					diagram.MeasureUnit,
					screenDpi);

				if (isPointText == true)
				{
					// This sets the flag on the caller's StringFormat instance. The formatter then
					// writes a fixed value for it instead of an alignment code.
					fmStringFormat.FormatFlags =
						StringFormatFlags.FitBlackBox;
				}

				string text;

				if (fPoints)
				{
					strText = strText.Replace(ResourceStrings.es(35983), ResourceStrings.es(35981));
					strText = strText.Replace(ResourceStrings.es(35971), ResourceStrings.es(35981));

					// x is the left edge, or the horizontal center when the alignment is Center. y
					// is the flipped vertical center: height 200, top 40 and rectangle height 20
					// give 200 - 50 = 150. The size is scaled by 0.6 and the rotation is negated.
					text =
						String.Format(formatter, ResourceStrings.es(35969), clrValue,
							rcArea.Left +
							(fmStringFormat.Alignment ==
							 StringAlignment.Center ?
							 rcArea.Width / 2F : 0),
							diagram.Bounds.Height -
							(rcArea.Top + rcArea.Height / 2F),
							rcArea.Width, fmStringFormat,

							ResourceStrings.es(36797), "",
							fntFont, strText, "",

							size * 0.6, rcArea.Width / 2F,
							rcArea.Height / 2, -1.0f * rotationAngle, ResourceStrings.es(36787), TextStyleName);
				}
				else
				{
					// Rotated text moves x right by a quarter of the width. y is the flipped top
					// edge, and the flipped bottom-right corner follows later in the argument
					// list.
					text =
						String.Format(formatter, ResourceStrings.es(36776), clrValue,
							rotationAngle != 0F
								? rcArea.Left + rcArea.Width / 4
								: rcArea.Left,
							diagram.Bounds.Height - rcArea.Top,
							rcArea.Width,

							ResourceStrings.es(36566), (rotationAngle != 0F ? ResourceStrings.es(36797) : ResourceStrings.es(36566)),
							"", fntFont,
							strText, "",

							size, rcArea.Width, rcArea.Height,
							rotationAngle, ResourceStrings.es(36787), TextStyleName,

							(rcArea.Left + rcArea.Width),
							diagram.Bounds.Height -
								(rcArea.Top + rcArea.Height),
							(rotationAngle != 0F ? ResourceStrings.es(36797) : ResourceStrings.es(36564)));
				}

				// The append result is not checked; true is returned once formatting succeeds.
				AppendShapeElement(
					string.Format(ResourceStrings.es(36554), id),
					text);
			}
			catch (Exception)
			{
				return false;
			}

			return true;
		}

		/// <summary>
		/// A color counts as transparent when its alpha is zero, or when the item is a ShapeNode
		/// flagged Transparent. Passing null as the item leaves only the alpha test.
		/// </summary>
		public static bool IsTransparent(Color color,
			DiagramItem item)
		{
			if (color.A == 0)
			{
				return true;
			}

			if (item is ShapeNode)
			{
				if ((item as ShapeNode).Transparent)
				{
					return true;
				}
			}

			return false; // not transparent
		}

		/// <summary>
		/// Returns a shifted copy: point (50, 30) with the rectangle at (40, 20) becomes (10, 10).
		/// A null array throws.
		/// </summary>
		private PointF[] ShiftTo(PointF[] a, RectangleF rect)
		{
			PointF[] output = (PointF[])a.Clone();

			for (int i = 0; i < output.Length; i++)
			{
				output[i].X -= rect.X;
				output[i].Y -= rect.Y;
			}

			return output;
		}

		/// <summary>
		/// Channel-wise mean, rounded with Math.Round, which rounds halves to even: R values 10 and
		/// 11 give 10.5, which rounds to 10. Alpha is not averaged; the result is opaque.
		/// </summary>
		public static Color AverageColor(Color source, Color ultimate)
		{
			// flatten the two colors into one
			return Color.FromArgb(
				(int)Math.Round((double)((source.R + ultimate.R) / 2f)),
				(int)Math.Round((double)((source.G + ultimate.G) / 2f)),
				(int)Math.Round((double)((source.B + ultimate.B) / 2f)));
		}

		/// <summary>
		/// Returns a rectangle of the measured text size centered on the label point. For example,
		/// text measuring 40 by 10 centered at (100, 50) gives (80, 45, 40, 10). Only the Rotate
		/// style sets attachment to a nonzero angle in degrees. Center uses the middle control
		/// point, or the midpoint of the two middle ones. Other styles leave the point at the
		/// origin.
		/// </summary>
		private RectangleF BuildDxfXmlNodeTextSpace(
			Graphics xg,
			LinkShape lsShape,
			LinkTextStyle ltStyle,
			PointCollection controlPoints,
			Color color,
			int segmentCount,
			string text,
			Font font,
			ref float attachment)
		{
			System.Drawing.Brush sb = new System.Drawing.SolidBrush(color);

			StringFormat sf = StringFormat.GenericDefault;
			sf.Alignment = StringAlignment.Center;
			sf.LineAlignment = StringAlignment.Far;

			float x = 0f;
			float y = 0f;
			attachment = 0f;

			SizeF fb = xg.MeasureString(text, font);

			if (ltStyle == LinkTextStyle.Rotate)
			{
				// pi starts at the segment just before the middle: 6 control points give pi = 2.
				int pi = (controlPoints.Count / 2) - 1;
				int av = 1;

				int pk = pi;
				float clen = 0f;
				float cclen = 0f;

				if
				(
					lsShape == LinkShape.Cascading

					||

					(
						lsShape == LinkShape.Polyline
						&&
						(segmentCount % 2 == 1)
					)
				)
				{
					// starting right in the middle of its length,
					// look alternately at the neighbouring segments
					// until one is long enough for the text,
					// remembering the longest one seen
					do
					{
						Convert.CartesianToPolar(
							controlPoints[pi],
							controlPoints[pi + 1],
							ref attachment,
							ref clen);

						if (clen > cclen)
						{
							cclen = clen;
							pk = pi;
						}

						// av runs +1, -2, +3, -4 and so on, so from pi 2 the segments visited are
						// 2, 3, 1, 4, 0. The search ends when a segment is at least as long as the
						// text, or when the index leaves the range.
						pi += av;
						av = -1 * (Math.Sign(av)) * (Math.Abs(av) + 1);
					}
					while (pi >= 0
						   && pi < controlPoints.Count - 1
						   && fb.Width > clen);

					// pk is the first segment long enough for the text, or the longest one
					// measured when none is.
					pi = pk;

					x = (controlPoints[pi].X + controlPoints[pi + 1].X) / 2f;
					y = (controlPoints[pi].Y + controlPoints[pi + 1].Y) / 2f;
				}
				else if (lsShape == LinkShape.Bezier)
				{
					if (segmentCount % 2 == 1)
					{
						// The curve index is (pi + 1) / 4 in integer division. For example, 7
						// control points give pi 2 and curve 0, and an odd segment count puts the
						// label at t = 0.5 on that curve.
						pi = ((pi + 1) / 4);
						PointF p = IxvoTran.Utilities.GetBezierPt(
							controlPoints, pi, 1f / 2f);
						x = (p.X);
						y = (p.Y);
					}
					else
					{
						// only the tangents make the label even
						pi = ((pi + 1) / 4);
						// With an even segment count, the label sits on the joint control point.
						// For curve 0 that is point 3.
						PointF p = controlPoints[(pi + 1) * 3];
						x = p.X;
						y = p.Y;
					}
				}
				else
				{
					// Every other shape uses control point Count / 2.
					pi = ((pi + 1));
					x = controlPoints[pi].X;
					y = controlPoints[pi].Y;
				}

				// angle of rotation

				if (lsShape == LinkShape.Bezier)
				{
					PointF from, to;

					if (segmentCount % 2 == 1)
					{
						// The direction comes from two samples just around the label point: either
						// inside one curve, or across the joint of two curves.
						from = IxvoTran.Utilities.GetBezierPt(controlPoints, pi, 0.45f);
						to = IxvoTran.Utilities.GetBezierPt(controlPoints, pi, 0.55f);
					}
					else
					{
						from = IxvoTran.Utilities.GetBezierPt(controlPoints, pi, 0.95f);
						to = IxvoTran.Utilities.GetBezierPt(controlPoints, pi + 1, 0.05f);
					}

					Convert.CartesianToPolar(from, to, ref attachment, ref clen);
				}
				else if
				(
					lsShape == LinkShape.Cascading
					||
					(
						lsShape == LinkShape.Polyline
						&&
						(segmentCount % 2 == 1)
					)
				)
				{
					PointF from = controlPoints[pi];
					PointF to = controlPoints[(pi + 1)];

					Convert.CartesianToPolar(from, to, ref attachment,
						ref clen);
				}
				else
				{
					float p1 = 0f;
					float p2 = 0f;

					// average the directions of the two segments
					// around the label point
					Convert.CartesianToPolar(
						controlPoints[pi - 1],
						controlPoints[pi],
						ref attachment,
						ref clen);
					Convert.CartesianToPolar(
						controlPoints[pi],
						controlPoints[pi + 1],
						ref p2,
						ref p1);

					attachment = (attachment + p2) / 2f;
				}

				// Converts the angle to the output convention and keeps text upright. A segment at
				// 30 degrees gives 150, which lies in (90, 270) and becomes -30; a segment at 0
				// degrees gives 180, which becomes 0.
				attachment = 180F - attachment;

				if ((attachment > 90.0F) && (attachment < 270.0F))
				{
					attachment = attachment - 180.0F;
				}
			}
			// the text is in the middle of the line
			else if (ltStyle == LinkTextStyle.Center)
			{
				if (controlPoints.Count % 2 == 1)
				{
					x = controlPoints[controlPoints.Count / 2].X;
					y = controlPoints[controlPoints.Count / 2].Y;
				}
				else
				{
					x = controlPoints[controlPoints.Count / 2 - 1].X +
						controlPoints[controlPoints.Count / 2].X;

					y = controlPoints[controlPoints.Count / 2 - 1].Y +
						controlPoints[controlPoints.Count / 2].Y;

					x /= 2f;
					y /= 2f;
				}
			}
			else if (ltStyle == LinkTextStyle.Follow)
			{
				SizeF ok = xg.MeasureString(text, font);

				ok.Width += LinkPathGeometry.MillimetersToUnit(diagram.MeasureUnit);
				ok.Height += LinkPathGeometry.MillimetersToUnit(diagram.MeasureUnit);
			}

			sb.Dispose();

			// return the X, Y, W and H coordinates
			return (new RectangleF(x - fb.Width / 2f, y - fb.Height / 2f, fb.Width, fb.Height));
		}

		/// <summary>
		/// Builds the shape's text-area polygon, or its outline when there is no text area, in
		/// diagram coordinates. The path is rotated by ShapeOrientation minus RotationAngle and is
		/// not Y-flipped. The entity text produced along the way is discarded.
		/// </summary>
		public bool GetShapePath(
			ShapeNode element,
			float xfRotation,
			ref GraphicsPath xgPath)
		{
			string strPath = null;
			ElementTemplate[] eltPath = null;

			if (element.Shape != null)
			{
				// if there is a dedicated text area
				if (element.Shape.TextArea != null)
				{
					eltPath = element.Shape.TextArea;
				}
				else
				{
					eltPath = element.Shape.Outline;
				}
			}

			IxvoTran.Drawing.Pen xpPen = element.EffectivePen;

			return DrawTemplates(
				element.Bounds, false, eltPath,
				ToColor(xpPen, Color.Black),
				-element.RotationAngle + element.ShapeOrientation,
				xpPen.DashStyle, xpPen.Width,
				xfRotation, false, ref xgPath, ref strPath);
		}

		/// <summary>
		/// A rectangle path with no rotation and no flip. The null output string skips
		/// DrawTemplateElements' closed-lines fallback.
		/// </summary>
		public bool GetRectanglePath(RectangleF rect, ref GraphicsPath xgPath)
		{
			string strPath = null;

			return DrawTemplates(rect, true, null, Color.Transparent, 0f,
				DashStyle.Solid, 1f, 0f, false, ref xgPath, ref strPath);
		}

		/// <summary>
		/// Draws the templates into xgPath with the Y flip, recording the formatter counters handed
		/// out meanwhile. It then appends a hatch fill from the path's deduplicated points, unless
		/// the color or shape is transparent, and the outline text, unless the shape is
		/// transparent; both are keyed by intRuntime. Null or empty templates append nothing and
		/// return false.
		/// </summary>
		public bool WriteDecorations(
			ShapeNode sn,
			float xfRotation,
			ref GraphicsPath xgPath,
			ref string strPath,
			ElementTemplate[] eltPath,
			Color colBkgnd,
			int intRuntime)
		{
			bool fResult = false;

			IxvoTran.Drawing.Pen xgPen = sn.EffectivePen;

			if (eltPath != null)
			{
				if (eltPath.Length != 0)
				{
					// Recording starts with an empty stack. The ids stay on it after recording
					// stops, so Format calls made below still see them.
					formatter.StartRecording(true);

					fResult =
						DrawTemplates(
							sn.Bounds, false, eltPath,
							ToColor(xgPen, Color.Black),
							-sn.RotationAngle + sn.ShapeOrientation, xgPen.DashStyle,
							xgPen.Width, xfRotation,
							true, ref xgPath, ref strPath);

					formatter.StartRecording(false);

					// don't export fully-transparent fills
					if (IsTransparent(colBkgnd, sn) == false)
					{
						// export the very same outline an extra time
						PointF[] ptPath = RemoveDuplicatePoints(xgPath.PathPoints);

						string strEntity =
							String.Format(formatter, ResourceStrings.es(36545),
							HatchLayer, ResourceStrings.es(33254),
							ResourceStrings.es(33240), ResourceStrings.es(33240), ResourceStrings.es(33240),
							ResourceStrings.es(33246), ResourceStrings.es(33244), ResourceStrings.es(33240),
							ptPath.Length,
							SerializePath(ptPath, colBkgnd, HatchLayer,
								PathKind.Outline,
								DashStyle.Solid, 1f), colBkgnd);

						AppendShapeElement(String.Format(ResourceStrings.es(33234), intRuntime), strEntity);
					}

					// if there is no explicit transparency set
					if (sn.Transparent == false)
					{
						AppendShapeElement(String.Format(ResourceStrings.es(33225), intRuntime),
							strPath);
					}
				}
			}

			return fResult;
		}

		/// <summary>
		/// Draws on ShapeLayer and rotates about the center of rcBounds.
		/// </summary>
		public bool DrawTemplates(
			RectangleF rcBounds,
			bool fRectangle,
			ElementTemplate[] eltTemplates,
			Color colLines,
			float xfOrientation,
			DashStyle gpStyle,
			float xfThickness,
			float xfRotation,
			bool initiallyDetermined,
			ref GraphicsPath xgPath,
			ref string outputString)
		{
			return DrawTemplatesWithClass(rcBounds, fRectangle, eltTemplates, colLines,
				xfOrientation, gpStyle, xfThickness, xfRotation,
				initiallyDetermined, ref xgPath, ref outputString, ShapeLayer);
		}

		public bool DrawTemplatesWithClass(
			RectangleF rcBounds,
			bool fRectangle,
			ElementTemplate[] eltTemplates,
			Color colLines,
			float xfOrientation,
			DashStyle gpStyle,
			float xfThickness,
			float xfRotation,
			bool initiallyDetermined,
			ref GraphicsPath xgPath,
			ref string outputString,
			string layerName)
		{
			return DrawTemplateElements(rcBounds, fRectangle, eltTemplates, colLines,
				xfOrientation, gpStyle, xfThickness, xfRotation,
				initiallyDetermined, ref xgPath, ref outputString, layerName,
				CenterOf(rcBounds));
		}

		/// <summary>
		/// Draws the templates, or just rcBounds when fRectangle is set, into xgPath, and appends
		/// entity text for each arc, Bezier and line to outputString. Template coordinates are
		/// percentages of rcBounds: X 10, width 200 and coordinate 25 give 10 + 200 * 0.25 = 60.
		/// Afterwards xgPath is rotated about pivot, Y-flipped when initiallyDetermined is set, and
		/// flattened. Returns false on any exception, including a null xgPath or null templates.
		/// </summary>
		public bool DrawTemplateElements(
			RectangleF rcBounds,
			bool fRectangle,
			ElementTemplate[] eltTemplates,
			Color colLines,
			float xfOrientation,
			DashStyle gpStyle,
			float xfThickness,
			float xfRotation,
			bool initiallyDetermined,
			ref GraphicsPath xgPath,
			ref string outputString,
			string layerName,
			PointF pivot)
		{
			float x00;
			float y00;
			float x01;
			float y01;
			float x02;
			float y02;
			float x03;
			float y03;

			bool outputWasNull;
			PointF[] xpConcat;
			bool result;

			string strOutput00 = "";

			// Scratch path reset for each Bezier or line, so that template's own points can be
			// transformed separately from xgPath.
			GraphicsPath pt = new GraphicsPath(FillMode.Winding);

			try
			{
				if (xgPath == null)
				{
					throw new Exception(ResourceStrings.es(33223));
				}

				outputWasNull = outputString == null;

				if (fRectangle)
				{
					xgPath.AddRectangle(rcBounds);
				}
				else
				{
					if (eltTemplates == null)
					{
						throw new Exception(ResourceStrings.es(33176));
					}

					// iterate the array of template elements
					foreach (ElementTemplate etElt in eltTemplates)
					{
						if (etElt is ArcTemplate)
						{
							ArcTemplate atTemplate = (etElt as ArcTemplate);

							// Arc bounds are percentages too; dividing by 200 yields the radius.
							// For example, width 200 and a template width of 50 give rx 50, and
							// the center sits at the left edge plus the X offset plus rx.
							double rx = rcBounds.Width * (atTemplate.Bounds.Width / 200f);
							double ry = rcBounds.Height * (atTemplate.Bounds.Height / 200f);
							double cx = rcBounds.X + rcBounds.Width * (atTemplate.Bounds.X / 100f) + rx;
							double cy = rcBounds.Y + rcBounds.Height * (atTemplate.Bounds.Y / 100f) + ry;

							xgPath.AddArc(
								(float)(cx - rx),
								(float)(cy - ry),
								(float)rx * 2f,
								(float)ry * 2f,
								atTemplate.StartAngle,
								atTemplate.SweepAngle);

							// rotate the arc center along with the shape
							if (xfOrientation != 0f)
							{
								// Only the arc center is rotated here; the angles account for
								// orientation separately below.
								PointF[] center =
									new PointF[] { new PointF((float)cx, (float)cy) };

								TransformPoints(xfOrientation, pivot,
									false, ref center);

								cx = center[0].X;
								cy = center[0].Y;
							}

							float z = 180f + atTemplate.StartAngle
								+ (360f - atTemplate.SweepAngle)
								- xfOrientation;

							float z1 = z + atTemplate.SweepAngle;

							// note that ell(w, h) != (r, r)
							if (rx != ry)
							{
								float s;

								if (atTemplate.StartAngle < 0)
								{
									s = 360f -
									   Math.Abs(atTemplate.StartAngle);
								}
								else
								{
									s = atTemplate.StartAngle;
								}

								// For ellipses, the major-axis vector lies along the longer
								// radius, with its sign flipped for start angles in [0, 90) and
								// [180, 270). The last value is minor over major: rx 40 and ry 20
								// give the axis (±40, 0) and the ratio 0.5.
								double aw = (rx < ry ? 0d : rx);
								double ah = (rx < ry ? ry : 0d);

								if (s >= 0 && s < 90)
								{
									aw *= -1;
									ah *= -1;
								}
								else if (s >= 180 && s < 270)
								{
									aw *= -1;
									ah *= -1;
								}

								// front-orientation
								z = atTemplate.StartAngle + xfOrientation;
								z1 = z + atTemplate.SweepAngle;

								// Tall ellipses (ry > rx) get their angles shifted by a quarter
								// turn, with a separate rule for sweeps from 270 up to 360.
								if (atTemplate.SweepAngle >= 270
								 && atTemplate.SweepAngle < 360)
								{
									if (ry > rx)
									{
										z =
										(
											atTemplate.StartAngle
											+ xfOrientation + 90
											+ (360f - atTemplate.SweepAngle)
										);
										z1 =
										(
											atTemplate.StartAngle
											+ xfOrientation + 90
										);
									}
								}
								else if (atTemplate.SweepAngle >= 180 && ry > rx)
								{
									z -= 90;
									z1 -= 90;
								}

								// write the elliptic arc
								strOutput00 = String.Format(formatter, ResourceStrings.es(32887),
									cx,
									diagram.Bounds.Height - cy,
									0,
									z * Math.PI / 180d,
									z1 * Math.PI / 180d,
									layerName, colLines,
									aw,
									ah,
									(rx < ry ? rx / ry : ry / rx));
							}
							else
							{
								// write the circular arc
								strOutput00 = String.Format(formatter, ResourceStrings.es(32988),
									cx,
									diagram.Bounds.Height - cy,
									rx,
									z,
									z1,
									layerName, colLines);
							}
						}
						else if (etElt is BezierTemplate)
						{
							BezierTemplate btTemplate =
								etElt as BezierTemplate;

							x00 = rcBounds.X +
								rcBounds.Width * (btTemplate.Coordinates[0] / 100f);

							y00 = rcBounds.Y +
								rcBounds.Height * (btTemplate.Coordinates[1] / 100f);

							x01 = rcBounds.X +
								rcBounds.Width * (btTemplate.Coordinates[2] / 100f);

							y01 = rcBounds.Y +
								rcBounds.Height * (btTemplate.Coordinates[3] / 100f);

							x02 = rcBounds.X +
								rcBounds.Width * (btTemplate.Coordinates[4] / 100f);

							y02 = rcBounds.Y +
								rcBounds.Height * (btTemplate.Coordinates[5] / 100f);

							x03 = rcBounds.X +
								rcBounds.Width * (btTemplate.Coordinates[6] / 100f);

							y03 = rcBounds.Y +
								rcBounds.Height * (btTemplate.Coordinates[7] / 100f);

							// for the second path
							pt.Reset();
							pt.AddBezier(x00, y00, x01, y01, x02, y02, x03, y03);

							xgPath.AddBezier(
								x00,
								y00,
								x01,
								y01,
								x02,
								y02,
								x03,
								y03
							);

							// get the actual document coordinates
							xpConcat = FlattenPath(xfOrientation, pivot, pt);

							pt.Flatten();

							PointF[] xpPoints = pt.PathData.Points.Clone()
								as PointF[];

							strOutput00 = String.Format(formatter, ResourceStrings.es(33620),
								layerName, colLines,
								SerializePath(xpConcat, colLines, layerName,
									PathKind.Flattened,
									gpStyle, 16f),
								SerializePath(xpPoints, colLines, layerName,
									PathKind.Flattened,
									gpStyle, 8f));
						}
						else if (etElt is LineTemplate)
						{
							LineTemplate lt = etElt as LineTemplate;

							x01 = rcBounds.X +
								rcBounds.Width * (lt.Coordinates[0] / 100f);

							y01 = rcBounds.Y +
								rcBounds.Height * (lt.Coordinates[1] / 100f);

							x02 = rcBounds.X +
								rcBounds.Width * (lt.Coordinates[2] / 100f);

							y02 = rcBounds.Y +
								rcBounds.Height * (lt.Coordinates[3] / 100f);

							// for the second path
							pt.Reset();
							pt.AddLine(x01, y01, x02, y02);
							xgPath.AddLine(x01, y01, x02, y02);

							// get the actual document coordinates
							xpConcat = FlattenPath(xfOrientation, pivot, pt);

							// A line template becomes one segment, always solid with thickness 1.
							strOutput00 = SerializePath(xpConcat, colLines,
								layerName, PathKind.Lines,
								DashStyle.Solid, 1f);
						} // export item is line

						// When the caller passed null, the first concatenation simply yields the
						// element text.
						outputString = outputString + strOutput00;
					} // foreach template
				}

				// The whole path is transformed once, after all templates were added.
				TransformPath(xfOrientation, pivot, initiallyDetermined, ref xgPath);
				xgPath.Flatten();

				// Rectangle mode and empty template lists reach this fallback. A rectangle
				// flattens to 4 points, which ClosedLines writes as 3 segments plus the closing
				// one.
				if (!outputWasNull && outputString == "")
				{
					xpConcat = xgPath.PathPoints.Clone() as PointF[];

					outputString =
						SerializePath(xpConcat, colLines,
							layerName, PathKind.ClosedLines,
							gpStyle, xfThickness);
				}

				result = true;
			}
			catch (Exception)
			{
				result = false;
			}

			pt.Dispose();

			return result;
		}

		/// <summary>
		/// GDI+ Matrix calls prepend by default, so points are first rotated by -angle around
		/// center and then, when vertical is set, mapped to y' = Height - y. With angle 0 and
		/// height 200, (10, 50) becomes (10, 150).
		/// </summary>
		public bool TransformPath(
			float angle,
			PointF center,
			bool vertical,
			ref GraphicsPath path)
		{
			bool result = false;

			try
			{
				using (System.Drawing.Drawing2D.Matrix newMatrix = new System.Drawing.Drawing2D.Matrix())
				{
					// if the Y-axis is to be inverted
					if (vertical == true)
					{
						newMatrix.Translate(0, diagram.Bounds.Height);
						newMatrix.Scale(1, -1);
					}

					// if the shape has been rotated from the initial +0 pos
					if (angle != 0)
					{
						newMatrix.RotateAt(-angle, center);
					}

					path.Transform(newMatrix);
				}

				result = true;
			}
			catch (Exception)
			{
				result = false;
			}

			return result;
		}

		/// <summary>
		/// Builds the same matrix as TransformPath and applies it to the array in place.
		/// </summary>
		public bool TransformPoints(
			float angle,
			PointF center,
			bool vertical,
			ref PointF[] points)
		{
			bool result = false;

			try
			{
				using (System.Drawing.Drawing2D.Matrix newMatrix = new System.Drawing.Drawing2D.Matrix())
				{
					// if the Y-axis is to be inverted
					if (vertical == true)
					{
						newMatrix.Translate(0, diagram.Bounds.Height);
						newMatrix.Scale(1, -1);
					}

					// if the shape has been rotated from the initial +0 pos
					if (angle != 0)
					{
						newMatrix.RotateAt(-angle, center);
					}

					newMatrix.TransformPoints(points);
				}

				result = true;
			}
			catch (Exception)
			{
				result = false;
			}

			return result;
		}

		/// <summary>
		/// Always applies the Y flip and the rotation to the given path in place, then copies its
		/// points; it does no flattening itself. Returns null on failure.
		/// </summary>
		public PointF[] FlattenPath(
			float angle,
			PointF center,
			GraphicsPath path)
		{
			PointF[] points = null;

			try
			{
				TransformPath(angle, center, true, ref path);

				points = new PointF[path.PointCount];

				for (int i = 0; i < path.PointCount; i++)
				{
					points[i] = path.PathPoints[i];
				}
			}
			catch (Exception)
			{
				points = null;
			}

			return points;
		}

		/// <summary>
		/// Center alignment, and Color.Empty, which skips the transparent-pixel fill.
		/// </summary>
		public bool WriteImage(
			RectangleF rcLocation,
			Image xiBitmap,
			long intId)
		{
			return WriteImageAligned(rcLocation, xiBitmap, intId,
				IxvoTran.Drawing.ImageAlign.Center, Color.Empty);
		}

		/// <summary>
		/// Returns true without output when image export is off or the image is null. Otherwise it
		/// saves the image as a JPEG file and appends a definition under blockNode plus a placement
		/// under entityNode. Any exception returns false.
		/// </summary>
		public bool WriteImageAligned(
			RectangleF rcLocation,
			Image xiBitmap,
			long intId,
			IxvoTran.Drawing.ImageAlign iaAlign,
			Color colSub)
		{
			string fileName = "";

			try
			{
				// NOT exporting the actual image
				if (exportImages == false)
				{
					return true;
				}

				float x = 0;
				float y = 0;
				float x0 = 0;
				float y0 = 0;

				if (xiBitmap == null)
				{
					return true;
				}

				RectangleF xRect =
					new RectangleF(rcLocation.X,
						rcLocation.Y,
						rcLocation.Width,
						rcLocation.Height);

				// If MeasureImage fails, because of an empty rectangle or an unknown alignment,
				// the image keeps the full location rectangle.
				if (MeasureImage(xiBitmap, xRect, iaAlign,
						ref x, ref y, ref x0, ref y0))
				{
					xRect.Width = x;
					xRect.Height = y;
					xRect.X = x0;
					xRect.Y = y0;
				}

				// JPEG has no alpha channel, so fully transparent black pixels are first painted
				// with colSub. This changes the bitmap passed in, which is why callers hand over a
				// clone.
				if (colSub != Color.Empty && xiBitmap is Bitmap)
				{
					// fill the fully transparent pixels
					Bitmap xfBitmap = (xiBitmap as Bitmap);

					for (int ddy00 = 0; ddy00 < xiBitmap.Width; ddy00++)
					{
						for (int ddy01 = 0;
							 ddy01 < xfBitmap.Height; ddy01++)
						{
							if (xfBitmap.GetPixel(ddy00, ddy01) ==
								Color.FromArgb(0, 0, 0, 0))
							{
								xfBitmap.SetPixel(ddy00, ddy01, colSub);
							}
						}
					}
				}

				fileName = String.Format(ResourceStrings.es(33730), imageFolder, intId,
					imageName);

				xiBitmap.Save(fileName,
					System.Drawing.Imaging.ImageFormat.Jpeg);

				string dxfEntity =
					string.Format(formatter, ResourceStrings.es(33714), intId,
						fileName, xRect.Width,
						xRect.Height
					);

				// The placement is appended only after the definition succeeded. Its y is the
				// flipped bottom edge: height 200 and bottom 80 give 120.
				if (AppendLinkElement(
						string.Format(ResourceStrings.es(33342), intId), dxfEntity))
				{
					dxfEntity =
						String.Format(formatter, ResourceStrings.es(33332),
							xRect.X,
							diagram.Bounds.Height - xRect.Bottom,
							intId, ImageLayer, xRect.Width, xRect.Height);

					AppendShapeElement(String.Format(ResourceStrings.es(33420), intId),
						dxfEntity);
				} // raster image exported
			}
			catch (Exception)
			{
				// couldn't export raster
				return false;
			}

			return true;
		}

		/// <summary>
		/// Runs an XPath query from rootNode and throws instead of returning false when nothing
		/// matches, so the constructor's catch marks the exporter not ready.
		/// </summary>
		public bool SelectNode(string path, ref XmlNode outputNode)
		{
			outputNode = rootNode.SelectSingleNode(path);
			if (outputNode == null)
			{
				throw new Exception(
					string.Format(ResourceStrings.es(34170), path)
				);
			}

			return true;
		}

		/// <summary>
		/// Advances the formatter's counter; while recording is on, the value is also pushed onto
		/// its stack.
		/// </summary>
		public long NextNumber()
		{
			return (formatter.NextCounter());
		}

		/// <summary>
		/// Writes a rectangle as up to two entities keyed by index: a hatch fill when fillColor has
		/// alpha, then the flipped closed outline when strokeColor has alpha. Passing a transparent
		/// color drops that part, which is how callers get fill-only or stroke-only rectangles.
		/// </summary>
		private bool BuildDxfXmlNodeEntityRectangle(RectangleF rect,
			long index,
			Color strokeColor, Color fillColor, DashStyle style)
		{
			bool result;
			string strPath;
			string strEntity;

			GraphicsPath gp = null;

			try
			{
				gp = new System.Drawing.Drawing2D.GraphicsPath(FillMode.Winding);

				strPath = "";

				if (true == DrawTemplates(rect, true, null,
						strokeColor, 0f, style, 1f, 0f,
						true, ref gp, ref strPath))
				{
					if (false ==
						IsTransparent(fillColor, null))
					{
						// Deduplication also drops the closing point that repeats the first
						// corner.
						PointF[] polyons = RemoveDuplicatePoints(gp.PathPoints);

						strEntity =
							String.Format(formatter, ResourceStrings.es(34159),
								HatchLayer, ResourceStrings.es(34178),
								ResourceStrings.es(34180), ResourceStrings.es(34180), ResourceStrings.es(34180),
								ResourceStrings.es(33914), ResourceStrings.es(33912), ResourceStrings.es(34180),
								polyons.Length,
								SerializePath(polyons, fillColor, HatchLayer,
									PathKind.Outline, DashStyle.Solid, 1f),
								fillColor);

						AppendShapeElement(
							String.Format(ResourceStrings.es(33918), index), strEntity);
					}

					if (false ==
					   IsTransparent(strokeColor, null))
					{
						AppendShapeElement(
							String.Format(ResourceStrings.es(33909), index),
							strPath);
					}
				}

				result = true;
			}
			catch (Exception)
			{
				result = false;
			}

			if (gp != null) gp.Dispose();

			return result;
		}

		/// <summary>
		/// Uses exact float comparison. An empty array throws.
		/// </summary>
		public static bool IsClosedPath(PointF[] points)
		{
			return points[0].X == points[points.Length - 1].X
				&& points[0].Y == points[points.Length - 1].Y;
		}

		/// <summary>
		/// Drops consecutive repeats, then the last point when it equals the first. For example,
		/// (0,0), (1,0), (1,0), (0,0) becomes (0,0), (1,0). An empty array makes output[0] throw.
		/// </summary>
		public static PointF[] RemoveDuplicatePoints(PointF[] points)
		{
			PointF previous = PointF.Empty;
			ArrayList output = new ArrayList();
			bool add;

			foreach (PointF point in points)
			{
				add = true;

				if (output.Count > 0 && point == previous)
				{
					add = false;
				}

				if (add)
				{
					output.Add(point);
				}

				previous = point;
			}

			if ((PointF)output[0] == (PointF)output[output.Count - 1])
			{
				output.RemoveAt(output.Count - 1);
			}

			return (PointF[])(output.Clone() as ArrayList).ToArray(typeof(PointF));
		}

		[System.Security.SecuritySafeCritical]
		private static nint GetActiveWindowHandle()
		{
			return NativeMethods.GetActiveWindow();
		}

		/// <summary>
		/// Natural size is pixel size divided by the image resolution, times the measure graphics'
		/// DPI, then converted by DeviceToDoc; for example, 96 pixels at 96 dpi on a 96 dpi
		/// graphics give 96 device pixels. The image is then placed, and for Fit and Stretch
		/// resized, inside rect. Returns false for an empty rect or an unknown alignment.
		/// </summary>
		public bool MeasureImage(
			Image image,
			RectangleF rect,
			IxvoTran.Drawing.ImageAlign align,
			ref float width,
			ref float height,
			ref float x,
			ref float y)
		{
			bool result;

			try
			{
				if (rect.Equals(RectangleF.Empty))
				{
					return false;
				}

				x = 0f;
				y = 0f;

				IxvoTran.Drawing.IGraphics graphics = diagram.CreateMeasureGraphics();

				RectangleF pixels = RectangleF.FromLTRB(0f, 0f,
					image.Size.Width / image.HorizontalResolution * graphics.DpiX,
					image.Size.Height / image.VerticalResolution * graphics.DpiY);

				RectangleF size = IxvoTran.Utilities.DeviceToDoc(graphics, pixels);

				((IDisposable)graphics).Dispose();

				width = size.Width;
				height = size.Height;

				switch (align)
				{
					case IxvoTran.Drawing.ImageAlign.TopLeft:
						x = rect.Left;
						y = rect.Top;
						break;

					case IxvoTran.Drawing.ImageAlign.BottomLeft:
						x = rect.Left;
						y = rect.Bottom - height;
						break;

					case IxvoTran.Drawing.ImageAlign.TopRight:
						x = rect.Right - width;
						y = rect.Top;
						break;

					case IxvoTran.Drawing.ImageAlign.BottomRight:
						x = rect.Right - width;
						y = rect.Bottom - height;
						break;

					case IxvoTran.Drawing.ImageAlign.Center:
						x = (rect.Right + rect.Left - width) / 2f;
						y = (rect.Bottom + rect.Top - height) / 2f;
						break;

					case IxvoTran.Drawing.ImageAlign.TopCenter:
						x = rect.X + rect.Width / 2f - width / 2f;
						y = rect.Y;
						break;

					case IxvoTran.Drawing.ImageAlign.BottomCenter:
						x = rect.X + rect.Width / 2f - width / 2f;
						y = rect.Bottom - height;
						break;

					case IxvoTran.Drawing.ImageAlign.MiddleLeft:
						x = rect.X;
						y = rect.Y + rect.Height / 2f - height / 2f;
						break;

					case IxvoTran.Drawing.ImageAlign.MiddleRight:
						x = rect.Right - width;
						y = rect.Y + rect.Height / 2f - height / 2f;
						break;

					// Fit keeps the aspect ratio. For example, a 200 by 100 rectangle (ratio 2)
					// and a 50 by 50 image (ratio 1) give height 100, width 100 and x = left + 50
					// when centered.
					case IxvoTran.Drawing.ImageAlign.Fit:
					case IxvoTran.Drawing.ImageAlign.FitLeft:
					case IxvoTran.Drawing.ImageAlign.FitTop:
					case IxvoTran.Drawing.ImageAlign.FitRight:
					case IxvoTran.Drawing.ImageAlign.FitBottom:
						{
							float rectHeight = rect.Bottom - rect.Top;
							float rectWidth = rect.Right - rect.Left;

							if (rectHeight == 0f)
							{
								break;
							}

							float rectRatio = rectWidth / rectHeight;
							float imageRatio = width / height;

							if (rectRatio > imageRatio)
							{
								// Fitted sizes are truncated to whole units.
								height = (int)rectHeight;
								width = (int)(imageRatio * height);
								y = rect.Top;
								x = (rect.Right + rect.Left - width) / 2f;

								if (align == IxvoTran.Drawing.ImageAlign.FitLeft)
								{
									x = rect.Left;
								}

								if (align == IxvoTran.Drawing.ImageAlign.FitRight)
								{
									x = rect.Right - width;
								}

								break;
							}

							width = (int)rectWidth;

							if (imageRatio == 0f)
							{
								break;
							}

							height = (int)(width / imageRatio);
							x = rect.Left;
							y = (rect.Bottom + rect.Top - height) / 2f;

							if (align == IxvoTran.Drawing.ImageAlign.FitTop)
							{
								y = rect.Top;
							}

							if (align == IxvoTran.Drawing.ImageAlign.FitBottom)
							{
								y = rect.Bottom - height;
							}
						}
						break;

					case IxvoTran.Drawing.ImageAlign.Stretch:
						width = rect.Right - rect.Left;
						height = rect.Bottom - rect.Top;
						x = rect.Left;
						y = rect.Top;
						break;

					// Tile places one copy at natural size in the top-left corner.
					case IxvoTran.Drawing.ImageAlign.Tile:
						x = rect.Left;
						y = rect.Top;
						break;

					default:
						return false;
				}

				result = true;
			}
			catch (Exception)
			{
				result = false;
			}

			return result;
		}

		/// <summary>
		/// Takes the angle and distance from `from` to `to`, then steps half that distance from
		/// `from` along the same angle.
		/// </summary>
		public static PointF MidPointOnArc(PointF from, PointF to)
		{
			float angle = 0f;
			float radius = 0f;
			PointF result = PointF.Empty;

			Convert.CartesianToPolar(from, to, ref angle, ref radius);
			Convert.PolarToCartesian(from, angle, radius / 2f, ref result);

			return result;
		}

		public static PointF CenterOf(RectangleF rect)
		{
			return new PointF(rect.X + rect.Width / 2f, rect.Y + rect.Height / 2f);
		}

		/// <summary>
		/// Index -2 selects the head in DrawLinkShape.
		/// </summary>
		public bool DrawHeadShape(DiagramLink lk)
		{
			return DrawLinkShape(lk, -2);
		}

		/// <summary>
		/// Index -1 selects the base in DrawLinkShape.
		/// </summary>
		public bool DrawBaseShape(DiagramLink lk)
		{
			return DrawLinkShape(lk, -1);
		}

		/// <summary>
		/// One intermediate shape per segment, indexed from 0.
		/// </summary>
		public void DrawIntermediateShapes(DiagramLink lk)
		{
			for (int i = 0; i < lk.SegmentCount; i++)
			{
				DrawLinkShape(lk, i);
			}
		}

		// export of the arrow shapes
		public bool DrawLinkShape(DiagramLink link, int pointIndex)
		{
			Shape elem = null;

			IxvoTran.Drawing.Brush brush = null;
			IxvoTran.Drawing.Pen pen = null;

			SizeF size = SizeF.Empty;
			PointF loc = PointF.Empty;

			int sy = 0;
			int sz = 0;

			if (pointIndex == -2)
			{
				if (link.HeadShape == null)
				{
					return false;
				}

				elem = link.HeadShape;
				brush = link.HeadBrush;
				pen = link.HeadPen;

				size = new SizeF(
					link.HeadShapeSize,
					link.HeadShapeSize);

				sy = (link.ControlPoints.Count - 1);
				sz = (link.ControlPoints.Count - 2);

				loc = new PointF(
					link.ControlPoints[sy].X,
					link.ControlPoints[sy].Y
				);
			}
			else if (pointIndex == -1)
			{
				if (link.BaseShape == null)
				{
					return false;
				}

				elem = link.BaseShape;
				brush = link.BaseBrush;
				pen = link.HeadPen;

				size = new SizeF(
					link.BaseShapeSize,
					link.BaseShapeSize
				);

				sy = 0;
				sz = 1;

				loc = new PointF(link.ControlPoints[sy].X, link.ControlPoints[sy].Y);
			}
			else
			{
				if (link.IntermediateShape == null)
				{
					return false;
				}

				elem = link.IntermediateShape;
				brush = link.IntermediateBrush;
				pen = link.HeadPen;

				size = new SizeF(
					link.IntermediateShapeSize,
					link.IntermediateShapeSize);

				sy = pointIndex + 1;
				sz = pointIndex;

				loc = MidPointOnArc(link.ControlPoints[sz], link.ControlPoints[sy]);
			}

			RectangleF rect = new RectangleF(loc.X, loc.Y, size.Width, size.Height);

			// determine offset - relative location
			rect.Offset(-1.0f * size.Width / 2f, 0f);

			float x = 0F;
			float y = 0F;

			string value = string.Empty;
			string entity = string.Empty;
			bool result = false;

			GraphicsPath gp = new GraphicsPath(FillMode.Winding);
			// Fill color comes from the brush, falling back to the pen color, then to black.
			Color color = ToColor(brush, ToColor(pen, Color.Black));

			// The direction runs from point sz to point sy. For the base that is from the second
			// control point toward the first, so at both ends the direction leaves the link.
			Convert.CartesianToPolar(link.ControlPoints[sz], link.ControlPoints[sy], ref x, ref y);
			x -= 90;

			// export of the decorations before the outline
			if (elem.Decorations != null)
			{
				gp.Reset();
				value = string.Empty;
				result = DrawTemplateElements(rect, false, elem.Decorations, color, x, pen.DashStyle,
					pen.Width, 0f, true, ref gp, ref value, LinkLayer, loc);

				AppendShapeElement(string.Format(ResourceStrings.es(33889), link.RuntimeIndex, pointIndex), value);
			}

			if (elem.Outline != null)
			{
				gp.Reset();
				value = string.Empty;
				result = DrawTemplateElements(rect, false, elem.Outline, color, x, pen.DashStyle,
					pen.Width, 0f, true, ref gp, ref value, LinkLayer, loc);

				AppendShapeElement(String.Format(ResourceStrings.es(33876), link.RuntimeIndex, pointIndex), value);

				value = string.Empty;
				gp.Flatten();
				PointF[] vcenter = RemoveDuplicatePoints(gp.PathPoints);
				// The hatch fill reuses the flattened, deduplicated outline points.
				value = SerializePath(vcenter, color, HatchLayer, PathKind.Outline, DashStyle.Solid, 1f);

				entity = String.Format(formatter, ResourceStrings.es(33851),
					HatchLayer, ResourceStrings.es(34654),
					ResourceStrings.es(34640), ResourceStrings.es(34640), ResourceStrings.es(34640),
					ResourceStrings.es(34646), ResourceStrings.es(34644), ResourceStrings.es(34640),
					vcenter.Length, value, color);

				if (entity != "")
				{
					AppendShapeElement(String.Format(ResourceStrings.es(34634), link.RuntimeIndex, pointIndex), entity);
				}
			}

			gp.Dispose();

			return result;
		}

		/// <summary>
		/// NextId returns the current value and then increments. After SetCurrentId(5), the next
		/// two reads give 5 and 6, and CurId then reports 7.
		/// </summary>
		public void SetCurrentId(int value)
		{
			lock (idLock)
			{
				nextId = value;
			}
		}

		public int NextId
		{
			get
			{
				int result;
				lock (idLock)
				{
					result = nextId++;
				}
				return result;
			}
		}

		public int CurId
		{
			get
			{
				lock (idLock)
				{
					return nextId;
				}
			}
		}

		/// <summary>
		/// Layer names, the text style name and the extents element name are read once from
		/// resource strings when the class is first used.
		/// </summary>
		private static string ImageLayer = ResourceStrings.es(34617);
		private static string TextStyleName = ResourceStrings.es(34615);
		private static string ShapeLayer = ResourceStrings.es(34607);
		private static string LinkLayer = ResourceStrings.es(34597);
		private static string HatchLayer = ResourceStrings.es(34579);
		private static string ExtentsNodeName = ResourceStrings.es(34574);

		/// <summary>
		/// 256 entries, the full range NearestPaletteIndex searches; the index found is what the
		/// formatter writes for a color.
		/// </summary>
		private static Color[] palette = new Color[]
		{
			Color.FromArgb(255, 255, 255), Color.FromArgb(255, 0, 0), Color.FromArgb(255, 255, 0), Color.FromArgb(0, 255, 0), Color.FromArgb(0, 255, 255),
			Color.FromArgb(0, 0, 255), Color.FromArgb(255, 0, 255), Color.FromArgb(255, 255, 255), Color.FromArgb(128, 128, 128), Color.FromArgb(192, 192, 192),
			Color.FromArgb(255, 0, 0), Color.FromArgb(255, 127, 127), Color.FromArgb(204, 0, 0), Color.FromArgb(204, 102, 102), Color.FromArgb(153, 0, 0),
			Color.FromArgb(153, 76, 76), Color.FromArgb(127, 0, 0), Color.FromArgb(127, 63, 63), Color.FromArgb(76, 0, 0), Color.FromArgb(76, 38, 38),
			Color.FromArgb(255, 63, 0), Color.FromArgb(255, 159, 127), Color.FromArgb(204, 51, 0), Color.FromArgb(204, 127, 102), Color.FromArgb(153, 38, 0),
			Color.FromArgb(153, 95, 76), Color.FromArgb(127, 31, 0), Color.FromArgb(127, 79, 63), Color.FromArgb(76, 19, 0), Color.FromArgb(76, 47, 38),
			Color.FromArgb(255, 127, 0), Color.FromArgb(255, 191, 127), Color.FromArgb(204, 102, 0), Color.FromArgb(204, 153, 102), Color.FromArgb(153, 76, 0),
			Color.FromArgb(153, 114, 76), Color.FromArgb(127, 63, 0), Color.FromArgb(127, 95, 63), Color.FromArgb(76, 38, 0), Color.FromArgb(76, 57, 38),
			Color.FromArgb(255, 191, 0), Color.FromArgb(255, 223, 127), Color.FromArgb(204, 153, 0), Color.FromArgb(204, 178, 102), Color.FromArgb(153, 114, 0),
			Color.FromArgb(153, 133, 76), Color.FromArgb(127, 95, 0), Color.FromArgb(127, 111, 63), Color.FromArgb(76, 57, 0), Color.FromArgb(76, 66, 38),
			Color.FromArgb(255, 255, 0), Color.FromArgb(255, 255, 127), Color.FromArgb(204, 204, 0), Color.FromArgb(204, 204, 102), Color.FromArgb(153, 153, 0),
			Color.FromArgb(153, 153, 76), Color.FromArgb(127, 127, 0), Color.FromArgb(127, 127, 63), Color.FromArgb(76, 76, 0), Color.FromArgb(76, 76, 38),
			Color.FromArgb(191, 255, 0), Color.FromArgb(223, 255, 127), Color.FromArgb(153, 204, 0), Color.FromArgb(178, 204, 102), Color.FromArgb(114, 153, 0),
			Color.FromArgb(133, 153, 76), Color.FromArgb(95, 127, 0), Color.FromArgb(111, 127, 63), Color.FromArgb(57, 76, 0), Color.FromArgb(66, 76, 38),
			Color.FromArgb(127, 255, 0), Color.FromArgb(191, 255, 127), Color.FromArgb(102, 204, 0), Color.FromArgb(153, 204, 102), Color.FromArgb(76, 153, 0),
			Color.FromArgb(114, 153, 76), Color.FromArgb(63, 127, 0), Color.FromArgb(95, 127, 63), Color.FromArgb(38, 76, 0), Color.FromArgb(57, 76, 38),
			Color.FromArgb(63, 255, 0), Color.FromArgb(159, 255, 127), Color.FromArgb(51, 204, 0), Color.FromArgb(127, 204, 102), Color.FromArgb(38, 153, 0),
			Color.FromArgb(95, 153, 76), Color.FromArgb(31, 127, 0), Color.FromArgb(79, 127, 63), Color.FromArgb(19, 76, 0), Color.FromArgb(47, 76, 38),
			Color.FromArgb(0, 255, 0), Color.FromArgb(127, 255, 127), Color.FromArgb(0, 204, 0), Color.FromArgb(102, 204, 102), Color.FromArgb(0, 153, 0),
			Color.FromArgb(76, 153, 76), Color.FromArgb(0, 127, 0), Color.FromArgb(63, 127, 63), Color.FromArgb(0, 76, 0), Color.FromArgb(38, 76, 38),
			Color.FromArgb(0, 255, 63), Color.FromArgb(127, 255, 129), Color.FromArgb(0, 204, 51), Color.FromArgb(102, 204, 127), Color.FromArgb(0, 153, 38),
			Color.FromArgb(76, 153, 95), Color.FromArgb(0, 127, 31), Color.FromArgb(63, 127, 79), Color.FromArgb(0, 76, 19), Color.FromArgb(38, 76, 47),
			Color.FromArgb(0, 255, 127), Color.FromArgb(127, 255, 191), Color.FromArgb(0, 204, 102), Color.FromArgb(102, 204, 153), Color.FromArgb(0, 153, 76),
			Color.FromArgb(76, 153, 114), Color.FromArgb(0, 127, 63), Color.FromArgb(63, 127, 95), Color.FromArgb(0, 76, 38), Color.FromArgb(38, 76, 57),
			Color.FromArgb(0, 255, 191), Color.FromArgb(127, 255, 223), Color.FromArgb(0, 204, 153), Color.FromArgb(102, 204, 178), Color.FromArgb(0, 153, 114),
			Color.FromArgb(76, 153, 133), Color.FromArgb(0, 127, 95), Color.FromArgb(63, 127, 111), Color.FromArgb(0, 76, 57), Color.FromArgb(38, 76, 66),
			Color.FromArgb(0, 255, 255), Color.FromArgb(127, 255, 255), Color.FromArgb(0, 204, 204), Color.FromArgb(102, 204, 204), Color.FromArgb(0, 153, 153),
			Color.FromArgb(76, 153, 153), Color.FromArgb(0, 127, 127), Color.FromArgb(63, 127, 127), Color.FromArgb(0, 76, 76), Color.FromArgb(38, 76, 76),
			Color.FromArgb(0, 191, 255), Color.FromArgb(127, 223, 255), Color.FromArgb(0, 153, 204), Color.FromArgb(102, 178, 204), Color.FromArgb(0, 114, 153),
			Color.FromArgb(76, 133, 153), Color.FromArgb(0, 95, 127), Color.FromArgb(63, 111, 127), Color.FromArgb(0, 57, 76), Color.FromArgb(38, 66, 76),
			Color.FromArgb(0, 127, 255), Color.FromArgb(127, 191, 255), Color.FromArgb(0, 102, 204), Color.FromArgb(102, 153, 204), Color.FromArgb(0, 76, 153),
			Color.FromArgb(76, 114, 153), Color.FromArgb(0, 63, 127), Color.FromArgb(63, 95, 127), Color.FromArgb(0, 38, 76), Color.FromArgb(38, 57, 76),
			Color.FromArgb(0, 63, 255), Color.FromArgb(127, 159, 255), Color.FromArgb(0, 51, 204), Color.FromArgb(102, 127, 204), Color.FromArgb(0, 38, 153),
			Color.FromArgb(76, 95, 153), Color.FromArgb(0, 31, 127), Color.FromArgb(63, 79, 127), Color.FromArgb(0, 19, 76), Color.FromArgb(38, 47, 76),
			Color.FromArgb(0, 0, 255), Color.FromArgb(127, 127, 255), Color.FromArgb(0, 0, 204), Color.FromArgb(102, 102, 204), Color.FromArgb(0, 0, 153),
			Color.FromArgb(76, 76, 153), Color.FromArgb(0, 0, 127), Color.FromArgb(63, 63, 127), Color.FromArgb(0, 0, 76), Color.FromArgb(38, 38, 76),
			Color.FromArgb(63, 0, 255), Color.FromArgb(159, 127, 255), Color.FromArgb(51, 0, 204), Color.FromArgb(127, 102, 204), Color.FromArgb(38, 0, 153),
			Color.FromArgb(95, 76, 153), Color.FromArgb(31, 0, 127), Color.FromArgb(79, 63, 127), Color.FromArgb(19, 0, 76), Color.FromArgb(47, 38, 76),
			Color.FromArgb(127, 0, 255), Color.FromArgb(191, 127, 255), Color.FromArgb(102, 0, 204), Color.FromArgb(153, 102, 204), Color.FromArgb(76, 0, 153),
			Color.FromArgb(114, 76, 153), Color.FromArgb(63, 0, 127), Color.FromArgb(95, 63, 127), Color.FromArgb(38, 0, 76), Color.FromArgb(57, 38, 76),
			Color.FromArgb(191, 0, 255), Color.FromArgb(223, 127, 255), Color.FromArgb(153, 0, 204), Color.FromArgb(178, 102, 204), Color.FromArgb(114, 0, 153),
			Color.FromArgb(133, 76, 153), Color.FromArgb(95, 0, 127), Color.FromArgb(111, 63, 127), Color.FromArgb(57, 0, 76), Color.FromArgb(66, 38, 76),
			Color.FromArgb(255, 0, 255), Color.FromArgb(255, 127, 255), Color.FromArgb(204, 0, 204), Color.FromArgb(204, 102, 204), Color.FromArgb(153, 0, 153),
			Color.FromArgb(153, 76, 153), Color.FromArgb(127, 0, 127), Color.FromArgb(127, 63, 127), Color.FromArgb(76, 0, 76), Color.FromArgb(76, 38, 76),
			Color.FromArgb(255, 0, 191), Color.FromArgb(255, 127, 223), Color.FromArgb(204, 0, 153), Color.FromArgb(204, 102, 178), Color.FromArgb(153, 0, 114),
			Color.FromArgb(153, 76, 133), Color.FromArgb(127, 0, 95), Color.FromArgb(127, 63, 111), Color.FromArgb(76, 0, 57), Color.FromArgb(76, 38, 66),
			Color.FromArgb(255, 0, 127), Color.FromArgb(255, 127, 191), Color.FromArgb(204, 0, 102), Color.FromArgb(204, 102, 153), Color.FromArgb(153, 0, 76),
			Color.FromArgb(153, 76, 114), Color.FromArgb(127, 0, 63), Color.FromArgb(127, 63, 95), Color.FromArgb(76, 0, 38), Color.FromArgb(76, 38, 57),
			Color.FromArgb(255, 0, 63), Color.FromArgb(255, 127, 159), Color.FromArgb(204, 0, 51), Color.FromArgb(204, 102, 127), Color.FromArgb(153, 0, 38),
			Color.FromArgb(153, 76, 95), Color.FromArgb(127, 0, 31), Color.FromArgb(127, 63, 79), Color.FromArgb(76, 0, 19), Color.FromArgb(76, 38, 47),
			Color.FromArgb(51, 51, 51), Color.FromArgb(91, 91, 91), Color.FromArgb(132, 132, 132), Color.FromArgb(173, 173, 173), Color.FromArgb(214, 214, 214),
			Color.FromArgb(255, 255, 255)
		};

		/// <summary>
		/// Passed as the IFormatProvider to String.Format. GetFormat returns this object for
		/// ICustomFormatter, so every placeholder goes through Format, which dispatches on the
		/// format specifier and the value type. It also keeps a counter and a stack that records
		/// the counter values handed out while recording is on.
		/// </summary>
		private sealed class ValueFormatter : ICustomFormatter, IFormatProvider
		{
			private NumberFormatInfo m_format;
			private ArrayList m_stack;
			private bool m_stackable;
			private float m_conversion = (1f / 12);
			/// <summary>
			/// Starts at 256; NextCounter increments before returning, so the first value handed
			/// out is 257.
			/// </summary>
			private long m_here = 0x100;

			public ValueFormatter(float f, string s)
			{
				m_conversion = f;
				m_format = new NumberFormatInfo();
				// Only the decimal separator comes from the constructor argument; the other number
				// settings are the NumberFormatInfo defaults.
				m_format.NumberDecimalSeparator = s;
			}

			/// <summary>
			/// true clears the stack and starts recording; false stops recording but keeps the
			/// values already recorded.
			/// </summary>
			public void StartRecording(bool value)
			{
				if (m_stack == null)
				{
					m_stack =
						new ArrayList();
				}

				if (value)
				{
					m_stack.Clear();
				}

				m_stackable = value;
			}

			public object GetFormat(Type formatType)
			{
				if (formatType == typeof(ICustomFormatter))
				{
					return this;
				}
				else
				{
					return CultureInfo.CurrentCulture
						.GetFormat(formatType);
				}
			}

			public long NextCounter()
			{
				m_here++;

				if (m_stackable)
				{
					if (m_stack == null)
					{
						m_stack =
							new ArrayList();
					}

					m_stack.Add(m_here);
				}

				return m_here;
			}

			/// <summary>
			/// Char counts as a number here; decimal does not.
			/// </summary>
			private static bool IsNumber(Type type)
			{
				return ((type == typeof(int)) ||
					(type == typeof(uint)) ||
					(type == typeof(Int64)) ||
					(type == typeof(UInt64)) ||
					(type == typeof(Int16)) ||
					(type == typeof(UInt16)) ||
					(type == typeof(Byte)) ||
					(type == typeof(SByte)) ||
					(type == typeof(Char)) ||
					(type == typeof(Single)) ||
					(type == typeof(Double)));
			}

			public string Format(string strM,
				object objectOfFormat,
				IFormatProvider iFormatProvider)
			{
				if (strM != null)
				{
					// This specifier ignores its argument and emits a fresh counter value.
					if (strM.Trim() == ResourceStrings.es(35154))
					{
						return string.Format(ResourceStrings.es(35124), NextCounter());
					}
				}

				if (strM != null)
				{
					if (strM.Trim() == ResourceStrings.es(35107))
					{
						if (IsNumber(objectOfFormat.GetType()) == false)
						{
							return objectOfFormat.ToString();
						}
						else
						{
							return string.Format(ResourceStrings.es(35087), objectOfFormat);
						}
					}
				}

				// This specifier emits the count and list of recorded counter values, or an empty
				// string when nothing was recorded.
				if (strM != null && strM.Trim() == ResourceStrings.es(35076))
				{
					if (m_stack == null)
					{
						return "";
					}

					if (m_stack.Count == 0)
					{
						return "";
					}

					string s = "";

					for (int i = 0; i < m_stack.Count; i++)
					{
						s += string.Format(ResourceStrings.es(35292), (Int64)m_stack[i]);
					}

					return string.Format(ResourceStrings.es(35278),
						m_stack.Count, s);
				}

				Double d = 0;
				if (IsNumber(objectOfFormat.GetType()))
				{
					try
					{
						if (objectOfFormat is Single)
						{
							d = (Single)objectOfFormat;
						}
						else if (objectOfFormat is Double)
						{
							d = (Double)objectOfFormat;
						}
						else if (objectOfFormat is Int64)
						{
							d = (Int64)objectOfFormat;
						}
						else
						{
							d = (Int32)objectOfFormat;
						}
					}
					catch (Exception)
					{
						// so it is some other number type
					}

					// scaling
					if (strM != null && strM.Trim().StartsWith(ResourceStrings.es(35259)))
					{
						d *= m_conversion;
					}

					// Numbers are formatted with m_format, so the decimal separator is the
					// constructor's regardless of culture.
					return string.Format(m_format, ResourceStrings.es(35257), d);
				}
				else if ((objectOfFormat is Color) &&
					(strM != null && strM.Trim() == ResourceStrings.es(35261)))
				{
					// Colors are written as their nearest palette index.
					return string.Format(ResourceStrings.es(35257), DiagramExporter.NearestPaletteIndex((Color)objectOfFormat));
				}
				else if ((objectOfFormat is Font) &&
					(strM != null && strM.Trim() == ResourceStrings.es(35249)))
				{
					return "";
				}
				else if (objectOfFormat is DashStyle &&
						(strM != null && strM.Trim() == ResourceStrings.es(35243)))
				{
					if ((DashStyle)objectOfFormat == DashStyle.Solid
						|| (DashStyle)objectOfFormat == DashStyle.Custom)
					{
						return ResourceStrings.es(35238);
					}
					else
					{
						return objectOfFormat.ToString().ToUpper();
					}
				}
				else if (objectOfFormat is StringFormat &&
					(strM != null && strM.Trim() == ResourceStrings.es(35229)))
				{
					// FormatFlags equal to FitBlackBox, as set by WriteText's point-text mode,
					// gives a fixed string. Otherwise the code is 1, 4 or 7 for line alignment
					// Near, Center or Far, plus 1 for horizontal Center: centered lines with
					// centered text give 5, and Far horizontal alignment adds nothing.
					if ((objectOfFormat as StringFormat).FormatFlags ==
						StringFormatFlags.FitBlackBox)
					{
						return ResourceStrings.es(35217);
					}

					StringAlignment sa =
						(objectOfFormat as StringFormat).Alignment;

					StringAlignment sb =
						(objectOfFormat as StringFormat).LineAlignment;

					long i = 0;

					switch (sb)
					{
						case StringAlignment.Near:
							i = (1);
							break;

						case StringAlignment.Center:
							i = (4);
							break;

						case StringAlignment.Far:
							i = (7);
							break;
					}

					switch (sa)
					{
						case StringAlignment.Center:
							i = (i + 1);
							break;
					}

					return (i.ToString());
				}
				// no output formatting here
				else if (objectOfFormat is IFormattable)
				{
					// Any other IFormattable value gets standard formatting with the specifier and
					// provider given.
					return ((IFormattable)objectOfFormat).
						ToString(strM, iFormatProvider);
				}
				else
				{
					// no formatting at all
					return objectOfFormat.ToString();
				}
			}
		}

		/// <summary>
		/// Win32 imports for the device-context query and the active-window handle.
		/// </summary>
		internal class NativeMethods
		{
			[System.Runtime.InteropServices.DllImport("gdi32.dll", EntryPoint = "GetDeviceCaps", ExactSpelling = true, SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
			internal static extern int GetDeviceCaps(nint hdc, int nIndex);

			[System.Runtime.InteropServices.DllImport("user32.dll", EntryPoint = "GetActiveWindow", ExactSpelling = true, SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
			internal static extern nint GetActiveWindow();

			[System.Runtime.InteropServices.DllImport("user32.dll", EntryPoint = "GetDC", ExactSpelling = true, SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
			internal static extern nint GetDC(nint hWnd);

			[System.Runtime.InteropServices.DllImport("user32.dll", EntryPoint = "ReleaseDC", ExactSpelling = true, SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
			internal static extern int ReleaseDC(nint hWnd, nint hdc);
		}

		/// <summary>
		/// Selects which record layout SerializePath uses.
		/// </summary>
		public enum PathKind : int
		{
			Lines = 0,
			ClosedLines = 1,
			Polyline = 2,
			Points = 3,
			Beziers = 4,
			Outline = 5,
			Flattened = 6,
		}

		public enum LabelPlacement : int
		{
			Start = 0,
			Center = 1,
			End = 2,
		}
	}
