namespace IxvoTran.Diagramming.Silverlight
{
	using System;
	using System.Collections.Generic;
	using System.Linq;
	using System.Windows;
	using System.Windows.Controls;
	using System.Windows.Data;
	using System.Windows.Input;
	using System.Windows.Media;
	using System.Windows.Shapes;
	using System.Xml.Linq;
	using IxvoTran.Geometry2D;
	using IxvoTran.Layout;

	/// <summary>
	/// Represents a link on the diagram surface. Links connect diagram
	/// nodes togeather and visualize the relationship between them.
	/// </summary>
	public class DiagramLink : DiagramItem, InplaceEditable, Routable
	{
		/// <summary>
		/// Constructs a stand-alone diagram link.
		/// </summary>
		public DiagramLink()
		{
			InitStart();

			dynamic = false;

			HeadPen = Pen;
			BindStrokeProperties(path);
			style = LinkStyle.Polyline;
			SetSegments(1);
			headShape = ArrowHeads.Arrow;
			baseShape = ArrowHeads.None;
			intermediateShape = ArrowHeads.None;
			intermediateShapeSize = baseShapeSize = headShapeSize = 13;

			autoRoute = false;

			InitEnd();
		}

		/// <summary>
		/// Constructs a diagram link attached to a Diagram object.
		/// </summary>
		/// <param name="parent">Diagram object which will host the link.</param>
		public DiagramLink(Diagram parent)
			: base(parent)
		{
			InitStart();

			dynamic = parent.DynamicLinks;

			HeadPen = Pen = parent.LinkPen.Clone();
			BindStrokeProperties(path);
			Brush = parent.LinkBrush;
			style = parent.LinkStyle;
			SetSegments(parent.LinkSegments);
			headShape = parent.LinkHeadShape;
			baseShape = parent.LinkBaseShape;
			intermediateShape = parent.LinkIntermediateShape;
			headShapeSize = parent.LinkHeadShapeSize;
			baseShapeSize = parent.LinkBaseShapeSize;
			intermediateShapeSize = parent.LinkIntermediateShapeSize;
			autoRoute = parent.RouteLinks;

			InitEnd();
		}

		private void InitStart()
		{
			points = new List<Point>() { new Point(), new Point() };

			canvas = new Canvas();

			path = new System.Windows.Shapes.Path() { Stroke = Brushes.Black };

			shapeFillBinding = new Binding("Brush") { Source = this };
			pathBaseOutline = CreateShapePath();
			pathHeadOutline = CreateShapePath();

			TextBlock = new TextBlock() { 
					HorizontalAlignment = HorizontalAlignment.Left,
					VerticalAlignment = VerticalAlignment.Top,
					TextAlignment = TextAlignment.Center
			};

			TextBlock.SetBinding(TextBlock.ForegroundProperty, new Binding("TextBrush") { Source = this });
			TextBlock.SetBinding(TextBlock.FontSizeProperty, new Binding("FontSize") { Source = this });

			TextBlock.MouseLeftButtonDown += new MouseButtonEventHandler(OnTextBlockMouseDown);
			canvas.Children.Add(path);
			canvas.Children.Add(pathBaseOutline);
			canvas.Children.Add(pathHeadOutline);
			canvas.Children.Add(TextBlock);
			Content = canvas;
		}

		private void InitEnd()
		{
		}

		private System.Windows.Shapes.Path CreateShapePath()
		{
			System.Windows.Shapes.Path result = new System.Windows.Shapes.Path();
			result.SetBinding(System.Windows.Shapes.Shape.FillProperty, shapeFillBinding);
			return result;
		}

		/// <summary>
		/// Initializes a new instance of the DiagramLink class.
		/// </summary>
		/// <param name="prototype">Prototype from which to copy visual and behavioral properties.</param>
		public DiagramLink(DiagramLink prototype)
			: base(prototype)
		{
			InitStart();

			HeadPen = prototype.HeadPen;
			BindStrokeProperties(path);
			dynamic = prototype.Dynamic;
			style = prototype.Style;
			SetSegments(prototype.SegmentCount);
			headShape = prototype.HeadShape;
			baseShape = prototype.BaseShape;
			intermediateShape = prototype.IntermediateShape;
			headShapeSize = prototype.HeadShapeSize;
			baseShapeSize = prototype.BaseShapeSize;
			intermediateShapeSize = prototype.IntermediateShapeSize;
			autoRoute = prototype.AutoRoute;

			SetOrigin(prototype.StartPoint);
			SetDestination(prototype.EndPoint);
			ControlPoints = Utilities.Clone(prototype.ControlPoints);
			AllowMoveStart = prototype.AllowMoveStart;
			AllowMoveEnd = prototype.AllowMoveEnd;

			InitEnd();
		}

		/// <summary>
		/// Constructs a diagram link attached to a Diagram object.
		/// </summary>
		/// <param name="parent">Diagram object which will host the link.</param>
		/// <param name="origin">Node to connect the first link segment to.</param>
		/// <param name="destination">Node to connect the last link segment to.</param>
		public DiagramLink(Diagram parent, DiagramNode origin, DiagramNode destination)
			: this(parent)
		{
			SetOrigin(origin, origin.GetAnchor(origin.GetCenter(), true, this, false));
			SetDestination(
				destination,
				destination.GetAnchor(destination.GetCenter(), true, this, true));
			UpdatePoints(destinationConnection.AnchorPointDetails.DiagramLocation);
			PutEndPointsAtNodeBorders(Action.Modify, false);
			UpdatePoints(destinationConnection.AnchorPointDetails.DiagramLocation);
			OnShapeChanged(false, false);
		}

		/// <summary>
		/// Constructs a diagram link attached to a Diagram object.
		/// </summary>
		/// <param name="parent">Diagram object which will host the link.</param>
		/// <param name="origin">Node to connect the first link segment to.</param>
		/// <param name="point">Location for the other end of the link.</param>
		public DiagramLink(Diagram parent, DiagramNode origin, Point point)
			: this(parent)
		{
			Point pt = origin.TransformDiagramToItem(point);
			AnchorPointDetails rap = origin.GetAnchor(pt, false, this, false);
			SetOrigin(origin, rap);
			StartPoint = originConnection.GetEndPoint();
			EndPoint = point;
			UpdatePoints(point);
			destinationConnection = new DummyConnectionPoint(this, true, point);
		}

		private void SetOrigin(DiagramNode origin, AnchorPointDetails details)
		{
			if (originConnection != null)
			{
				originConnection.RemoveLinkFromNode();
				originConnection = null;
			}

			if (origin != null)
			{
				originConnection = origin.CreateConnectionPoint(this, details.DiagramLocation, false);
				originConnection.AnchorPointDetails = details;
				StartPoint = origin.TransformPercentToDiagram(details.RelativeLocation);
			}
		}

		private void SetDestination(DiagramNode destination, AnchorPointDetails details)
		{
			if (destinationConnection != null)
			{
				destinationConnection.RemoveLinkFromNode();
				destinationConnection = null;
			}

			if (destination != null)
			{
				destinationConnection = destination.CreateConnectionPoint(this, details.DiagramLocation, true);
				destinationConnection.AnchorPointDetails = details;

				EndPoint = details.DiagramLocation;
				destinationConnection.SaveEndRelative();
			}
		}

		internal void SetOrigin(Point location)
		{
			if (originConnection != null)
			{
				originConnection.RemoveLinkFromNode();
				originConnection = null;
			}

			StartPoint = location;
			originConnection = new DummyConnectionPoint(this, false, location);
		}

		internal void SetOrgnAnchor(int value)
		{
			if (OriginAnchor != value)
			{
				OriginAnchor = value;
			}
		}


		internal void SetDestAnchor(int value)
		{
			if (DestinationAnchor != value)
			{
				DestinationAnchor = value;
			}
		}

		internal void SetDestination(Point location)
		{
			if (destinationConnection != null)
			{
				destinationConnection.RemoveLinkFromNode();
				destinationConnection = null;
			}

			EndPoint = location;
			UpdatePoints(location);
			destinationConnection = new DummyConnectionPoint(this, true, location);
		}

		internal void UpdatePosFromOrgAndDest()
		{
			if (dynamic && !IsReflexive())
				PutEndPointsAtNodeBorders(Action.Modify, autoRoute);
			else
			{
				StartPoint = originConnection.GetLocation();
				if (destinationConnection != null)
					EndPoint = destinationConnection.GetLocation();

				if (style == LinkStyle.Cascading)
				{
					AlignFirstCascadingSegment();
					AlignLastCascadingSegment();
				}
			}

			OnShapeChanged(true, false);
			InvalidateAffectedLinks();
		}

		internal void InvalidateAffectedLinks()
		{
			LinkCrossings lc = (Diagram == null) ? LinkCrossings.Straight : Diagram.LinkCrossings;
			DiagramLinkCollection links = null;
			if (lc == LinkCrossings.Arcs)
				links = Diagram.Links;
			if (lc == LinkCrossings.Cut)
				links = Diagram.Links;

			if (links != null)
				foreach (DiagramLink other in links)
					other.UpdateVisuals();
		}

		private void SetReflexive(Action action)
		{
			Origin.SetReflexive(action, this);
			OnShapeChanged(false, false);
		}

		private void AlignFirstCascadingSegment()
		{
			double x = points[1].X;
			double y = points[1].Y;

			if (cascadeStartHorizontal)
				y = points[0].Y;
			else
				x = points[0].X;

			points[1] = new Point(x, y);
		}

		private void AlignLastCascadingSegment()
		{
			int last = points.Count;
			double x = points[last - 2].X;
			double y = points[last - 2].Y;

			if (last % 2 != 0)
			{
				if (cascadeStartHorizontal)
					x = points[last - 1].X;
				else
					y = points[last - 1].Y;
			}
			else
			{
				if (cascadeStartHorizontal)
					y = points[last - 1].Y;
				else
					x = points[last - 1].X;
			}

			points[last - 2] = new Point(x, y);
		}

		internal void SetPoints(LinkStyle newStyle, List<Point> newPoints)
		{
			style = newStyle;
			points = newPoints;
			UpdateFromPoints(true);
		}

		private void PutEndPointsAtNodeBorders()
		{
			Point point1 = originConnection.GetInitialPoint();
			Point point2 = destinationConnection.GetInitialPoint();

			if (Origin != null)
			{
				StartPoint = originConnection.GetIntersection(point1, points[1]);
				originConnection.SaveEndRelative();
			}

			if (Destination != null)
			{
				EndPoint = destinationConnection.GetIntersection(point2, points[points.Count - 2]);
				destinationConnection.SaveEndRelative();
			}
		}

		/// <summary>
		/// Updates the link's intersections with source and target nodes.
		/// </summary>
		/// <param name="routing">Whether the current request is calculating a route.</param>
		internal void PutEndPointsAtNodeBorders(Action action, bool routing)
		{
			PutEndPointsAtNodeBorders(action, routing, originConnection, destinationConnection);
		}

		private void PutEndPointsAtNodeBorders(Action action, bool routing,
			ConnectionPoint originConnection, ConnectionPoint destConnection)
		{
			Point point1 = originConnection.GetInitialPoint();
			Point point2 = destConnection.GetInitialPoint();

			if (!originConnection.NodesIntersect(destConnection))
			{
				if (style == LinkStyle.Cascading)
					UpdateEndPtsPrp();

				point1 = originConnection.GetIntersection(point1,
					action == Action.Create ? point2 : points[1]);
				point2 = destConnection.GetIntersection(point2,
					action == Action.Create ? point1 : points[points.Count - 2]);
			}

			if (style == LinkStyle.Cascading)
				UpdateEndPtsPrp();

			originConnection.AnchorPointDetails =
				originConnection.Node.GetAnchor(point1, true, this, false);

			destConnection.AnchorPointDetails =
				destConnection.Node.GetAnchor(point2, true, this, true);

			point1 = Origin.TransformPercentToDiagram(originConnection.AnchorPointDetails.RelativeLocation);
			StartPoint = point1;
			point2 = Destination.TransformPercentToDiagram(destConnection.AnchorPointDetails.RelativeLocation);

			EndPoint = point2;

			if (routing)
			{
				ArrangePoints(Anchoring.Keep, false);
			}

			if (style == LinkStyle.Cascading)
				UpdateEndPtsPrp();
		}

		private void UpdateRelatedPoints(Point current, InteractionState ist)
		{
			List<Point> orgPoints = (ist.OriginalStates[this] as DiagramLinkState).ControlPoints;
			int handleIndex = ist.AdjustmentHandle.Index;

			// Update relative points
			if (style == LinkStyle.Bezier)
				if (points.Count == orgPoints.Count)
				{
					if ((handleIndex + 1) % 3 == 0 && handleIndex < points.Count - 3)
					{
						points[handleIndex + 2] = Utilities.SymmetricPt(points[handleIndex], points[handleIndex + 1]);

					}
					if ((handleIndex - 1) % 3 == 0 && handleIndex > 3)
					{
						points[handleIndex - 2] = Utilities.SymmetricPt(points[handleIndex], points[handleIndex - 1]);

					}
					if (handleIndex % 3 == 0 && handleIndex > 0 && handleIndex < points.Count - 1)
					{
						points[handleIndex - 1] = orgPoints[handleIndex - 1] + ist.Delta;
						points[handleIndex + 1] = orgPoints[handleIndex + 1] + ist.Delta;
					}
				}

			//
			// From here to the end of Cascading values are recalculated as if middle
			// segment is dragged (except when first segment, last segment or any segment
			// is dragged as a line with aspect ratio 0 )
			//
			if (style == LinkStyle.Cascading)
			{
				int h = handleIndex;
				double totalDx = points[points.Count - 1].X - points[0].X;
				double totalDy = points[points.Count - 1].Y - points[0].Y;
				bool runUpdate = (cascadeOrientation == Orientation.Auto &&
					(h == 0 || h == points.Count - 1)) ?
					((cascadeStartHorizontal && Math.Abs(totalDx) < Math.Abs(totalDy)) ||
					(!cascadeStartHorizontal && Math.Abs(totalDx) > Math.Abs(totalDy))) : false;

				if (runUpdate)
				{
					cascadeStartHorizontal = Math.Abs(totalDx) > Math.Abs(totalDy);
					ArrangePrpSegments(totalDx, totalDy);
				}
				else
				{
					double dx = current.X - ist.StartPoint.X;
					double dy = current.Y - ist.StartPoint.Y;
					if (cascadeOrientation == Orientation.Auto)
					{
						bool checkOrientation = false;
						if (h == 1)
						{
							double segmentDx = points[2].X - points[1].X;
							double segmentDy = points[2].Y - points[1].Y;
							double distDx = current.X - points[0].X;
							double distDy = current.Y - points[0].Y;
							checkOrientation = (cascadeStartHorizontal) ?
								(Math.Abs(distDy) > Math.Abs(distDx)) && (dy * segmentDy > 0) :
								(Math.Abs(distDx) > Math.Abs(distDy)) && (dx * segmentDx > 0);
						}
						else if (h == points.Count - 2)
						{
							double segmentDx = points[points.Count - 2].X - points[points.Count - 1].X;
							double segmentDy = points[points.Count - 2].Y - points[points.Count - 1].Y;
							double distDx = current.X - points[points.Count - 1].X;
							double distDy = current.Y - points[points.Count - 1].Y;
							checkOrientation = (CascadeEndHorizontal) ?
								(Math.Abs(distDy) > Math.Abs(distDx)) && (dy * segmentDy > 0) :
								(Math.Abs(distDx) > Math.Abs(distDy)) && (dx * segmentDx > 0);
						}

						// if dragged segment is line with aspect ratio 0, we don't switch
						// direction of ArrangePrpSegments when line direction is not equal to
						// direction of line we drag

						if (totalDx == 0 || totalDy == 0)
							checkOrientation = false;

						if (checkOrientation)
						{
							cascadeStartHorizontal = !cascadeStartHorizontal;
							Point p0 = points[0];
							for (int i = 1; i < points.Count - 1; i++)
							{
								Point p = points[i];
								p.X = (p.X - p0.X) / totalDx * 100;
								p.Y = (p.Y - p0.Y) / totalDy * 100;
								// Switch deltas
								points[i] = new Point(p0.X + p.Y * totalDx / 100, p0.Y + p.X *  totalDy / 100);
							}
							points[h] = current;
						}
					}
					// Update all cascading points (u, v, w, h)
					AlignCascadingSegments(h);
				}
			}
		}

		private void ArrangePrpSegments(double dx, double dy)
		{
			double stepDx, stepDy;
			int segments = points.Count;

			int i = 1;
			for (; i < segments - 1; i++)
			{
				if (cascadeStartHorizontal)
				{
					if (i % 2 != 0)
					{
						stepDx = dx / (segments / 2);
						stepDy = 0;
					}
					else
					{
						stepDx = 0;
						stepDy = dy / ((segments - 1) / 2);
					}
				}
				else
				{
					if (i % 2 != 0)
					{
						stepDx = 0;
						stepDy = dy / (segments / 2);
					}
					else
					{
						stepDx = dx / ((segments - 1) / 2);
						stepDy = 0;
					}
				}
				points[i] = new Point(points[i - 1].X + stepDx, points[i - 1].Y + stepDy);
			}

			i--;
			if ((cascadeStartHorizontal && i % 2 != 0) ||
				(!cascadeStartHorizontal && i % 2 == 0))
				points[segments - 2] = new Point(points[segments - 1].X, points[segments - 2].Y);
			else
				points[segments - 2] = new Point(points[segments - 2].X, points[segments - 1].Y);
		}

		private void AlignCascadingSegments(int h)
		{
			int prevPoint = h - 1;
			int nextPoint = h + 1;

			if ((cascadeStartHorizontal && h % 2 != 0) ||
				(!cascadeStartHorizontal && h % 2 == 0))
			{
				if (prevPoint == 0)
					points[h] = new Point(points[h].X, points[prevPoint].Y);

				if (nextPoint == points.Count - 1)
					points[h] = new Point(points[nextPoint].X, points[h].Y);

				if (prevPoint >= 0 && prevPoint < points.Count)
					points[prevPoint] = new Point(points[prevPoint].X, points[h].Y);

				if (nextPoint >= 0 && nextPoint < points.Count)
					points[nextPoint] = new Point(points[h].X, points[nextPoint].Y);
			}
			else
			{
				if (prevPoint == 0)
					points[h] = new Point(points[prevPoint].X, points[h].Y);

				if (nextPoint == points.Count - 1)
					points[h] = new Point(points[h].X, points[nextPoint].Y);

				if (prevPoint >= 0 && prevPoint < points.Count)
					points[prevPoint] = new Point(points[h].X, points[prevPoint].Y);

				if (nextPoint >= 0 && nextPoint < points.Count)
					points[nextPoint] = new Point(points[nextPoint].X, points[h].Y);
			}
		}

		internal void UpdateNodeCollections()
		{
			originConnection.AddLinkToNode();
			if (destinationConnection != null)
				destinationConnection.AddLinkToNode();
		}

		internal bool IsReflexive()
		{
			return
				originConnection != null &&
				destinationConnection != null &&
				!(originConnection is DummyConnectionPoint) &&
				(originConnection.Node == destinationConnection.Node);
		}

		/// <summary>
		/// Returns the bounding rectangle of the link.
		/// </summary>
		/// <returns>The smallest rectangle that surrounds the link.</returns>
		public override Rect GetBounds()
		{
			Point p0 = StartPoint;
			Point p1 = EndPoint;

			double minX = Math.Min(p0.X, p1.X);
			double maxX = Math.Max(p0.X, p1.X);
			double minY = Math.Min(p0.Y, p1.Y);
			double maxY = Math.Max(p0.Y, p1.Y);

			for (int i = 1; i < points.Count - 1; i++)
			{
				minX = Math.Min(minX, points[i].X);
				minY = Math.Min(minY, points[i].Y);
				maxX = Math.Max(maxX, points[i].X);
				maxY = Math.Max(maxY, points[i].Y);
			}

			return new Rect(minX, minY,
				maxX - minX, maxY - minY);
		}

		/// <summary>
		/// Given a point, finds the segment that is closest to the point.
		/// </summary>
		/// <param name="point">A point on the plane.</param>
		/// <returns>Returns the closest segment.</returns>
		/// <remarks>Segments are numbered from 0. When the link is with Bezier style, every 
		/// curve is assumed to end at the same control point where the next one starts. 
		/// Therefore one segment consists of three curves.</remarks>
		public int GetNearestSegment(Point point)
		{
			int segm = 0;
			Utilities.DistToPolyline(point, points, points.Count, ref segm);
			if (style == LinkStyle.Bezier)
				segm /= 3;
			return segm;
		}

		/// <summary>
		/// Gets the rotated bounding rectangle of the link.
		/// </summary>
		/// <returns>The smallest axis-aligned or rotated rectangle that 
		/// surrounds the link.</returns>
		/// <remarks>This method does not apply since links cannot be rotated.</remarks>
		public override Rect GetRotatedBounds()
		{
			return GetBounds();
		}

		/// <summary>
		/// Whether to create visual handles for every link control point.
		/// </summary>
		/// <remarks>Creates as many rectangles as the link has control points.</remarks>
		protected internal override void AddHandlesToCanvas()
		{
			AddHandlesToCanvas(points);
		}

		/// <summary>
		/// Creates adjustment handles (rectangle visuals) for control points.
		/// </summary>
		/// <param name="positions">A list of points for which handles will 
		/// be created.</param>
		protected override void AddHandlesToCanvas(IList<Point> positions)
		{
			handles = new List<System.Windows.Shapes.Shape>();
			for (int i = 0; i < positions.Count; i++)
			{
				Rect handleRect = Utilities.NewRect(positions[i], Diagram.AdjustmentHandlesSize);

				System.Windows.Shapes.Shape handle = new System.Windows.Shapes.Rectangle() { Tag = new AdjustmentHandle(this, i) };

				Utilities.SetRect(handle, handleRect);
				Canvas.SetZIndex(handle, 32766);

				Diagram.DocumentPlane.Children.Add(handle);
				handles.Add(handle);
			}

			UpdateHandleColors();
		}

		/// <summary>
		///  Updates link's visuals.
		/// </summary>
		protected internal override void UpdateVisuals()
		{
			if (Diagram != null && Diagram.delayUpdate != null)
			{
				Diagram.delayUpdate[this] = true;
				return;
			}

			double n = Math.Max(headShapeSize, baseShapeSize);

			// path's bounding box in diagram coordinates
			Rect bbox = GetBounds();

			Rect visBounds = Utilities.Inflate(bbox, n, n);

			HeadPen = HeadPen;

			// Upadte the path itself
			path.Data = CreateVisuals(bbox);

			// Update the overall dimensions. Note that we position all 
			// drawing in the canvas, not in the path itself, because
			// otherwise bounding box calculation is buggy.
			Utilities.SetRect(this, visBounds);
			
			canvas.Margin = new Thickness(n, n, 0, 0);
			canvas.Width = visBounds.Width;
			canvas.Height = visBounds.Height;

			// Center text
			UpdateTextLayout();

			UpdateHandlePositions();
			base.UpdateVisuals();
		}

		internal override void UpdateHandlePositions()
		{
			UpdateHandlePositions(points);
		}

		/// <summary>
		/// Repositions the text block that visualizes the link text.
		/// </summary>
		protected virtual void UpdateTextLayout()
		{
			Point pos = points.Count % 2 == 1 ?
				points[points.Count / 2] :
				Utilities.Mid(points[points.Count / 2 - 1], points[points.Count / 2]);

			Rect offset = GetBounds();

			TextBlock.Margin = new Thickness(
				pos.X - offset.X - TextBlock.ActualWidth / 2,
				pos.Y - offset.Y - TextBlock.ActualHeight,
				0, 0
				);
		}

		private PathGeometry CreateVisuals(Rect bounds)
		{
			Vector dp = Utilities.Subtract(new Point(), Utilities.TopLeft(bounds));
			Point[] offsetPoints = Utilities.Offset(points.ToArray(), dp);

			var pathGeometry = new PathGeometry();
			var pathFigure = new PathFigure() { IsClosed = false, IsFilled = false, StartPoint = offsetPoints[0] };
			pathGeometry.Figures.Add(pathFigure);

			if (LinkStyle.Bezier == style)
				Utilities.AddBeziers(pathFigure, offsetPoints);
			else
			{
				double mm = Constants.GetMillimeter(MeasureUnit);
				double joinHeight = mm / 3;
				LinkCrossings lc = (Diagram == null) ? LinkCrossings.Straight : Diagram.LinkCrossings;

				if (LinkCrossings.Straight == lc)
				{
					if (Diagram != null && Diagram.RoundedLinks)
						Utilities.AddRoundedPolyline(
							pathFigure, pen, offsetPoints, Diagram.RoundedLinksRadius, true,
							joinHeight, null);
					else
						Utilities.AddPolyLine(pathFigure, offsetPoints);
				}
				else 
				{
					double r = Diagram.CrossingRadius;
					CrossingsData cd = GetCrossings();

					Point lastPoint = new Point();
					bool lastAdded = false;
					for (int i = 0; i < SegmentCount; i++)
					{
						PointCollection cds = cd.SegmentCrossings[i];

						if (cds.Count > 0)
						{
							for (int j = 0; j < cds.Count - 1; j++)
							{
								Point p0;
								if (lastAdded)
								{
									p0 = lastPoint;
									lastAdded = false;
								}
								else
									p0 = cds[j] + dp;
								Point p1 = cds[j + 1] + dp;

								if (j % 2 == 0)
								{
									if (Diagram.RoundedLinks)
									{
										if (j == cds.Count - 2 && i != SegmentCount - 1)
										{
											int nextSegnment = i + 2;
											Point tmp = offsetPoints[nextSegnment];
											while (Math.Abs(tmp.X - p1.X) + Math.Abs(tmp.Y - p1.Y) < 1e-05)
											{
												nextSegnment++;
												if (nextSegnment == offsetPoints.Length)
													break;
												tmp = offsetPoints[nextSegnment];
											}

											if (nextSegnment == offsetPoints.Length)
												Utilities.AddLine(pathFigure, p0, p1);
											else
											{
												PointCollection nextSegm = cd.SegmentCrossings[nextSegnment - 1];
												if (nextSegm.Count > 2)
													tmp = nextSegm[1] + dp;
												Point[] arr = new Point[] { p0, p1, tmp };
												lastPoint = Utilities.AddRoundedPolyline(
													pathFigure, pen, arr, Diagram.RoundedLinksRadius, false,
													joinHeight, null);
												lastAdded = true;
											}
										}
										else
											pathFigure.Segments.Add(new LineSegment() { Point = p1 });
									}
									else
										pathFigure.Segments.Add(new LineSegment() { Point = p1 });
								}
								else
								{
									if (LinkCrossings.Arcs == Diagram.LinkCrossings)
									{
										Vector v = Utilities.Subtract(p1, p0) / Utilities.Distance(p0, p1) * r;
										Vector o = Utilities.Left(v);
										Vector offs = o.Y > 0 ? -o : o;
										SweepDirection sd = o.Y > 0 ?
											SweepDirection.Counterclockwise : SweepDirection.Clockwise;
										Size size = new Size(r, r);
										pathFigure.Segments.Add(
											new ArcSegment() { Point = p0 + v + offs, Size = size, SweepDirection = sd });
										pathFigure.Segments.Add(new LineSegment() { Point = p1 - v + offs });
										pathFigure.Segments.Add(
											new ArcSegment() { Point = p1, Size = size, SweepDirection = sd });
									}
									else   // Cut
									{
										pathFigure = new PathFigure() { IsClosed = false, IsFilled = false, StartPoint = p1 };
										pathGeometry.Figures.Add(pathFigure);
									}
								}
							}
						}
						else
							pathFigure.Segments.Add(new LineSegment() { Point = offsetPoints[i + 1] });
					}
				}
			}

			UpdateArrowShapes();

			return pathGeometry;
		}

		protected internal override void StartDrag(InteractionState ist)
		{
			base.StartDrag(ist);
			if (ist.Action == Action.Create && originConnection != null)
			{
				originConnection.ChooseBestAnchorPoint(ist.StartPoint);
				StartPoint = originConnection.AnchorPointDetails.DiagramLocation;
			}
		}

		protected internal override void UpdateDrag(InteractionState ist)
		{
			int handleIndex = ist.AdjustmentHandle.Index;
			List<Point> orgPoints = (ist.OriginalStates[this] as DiagramLinkState).ControlPoints;
			Point current = orgPoints[handleIndex] + ist.Delta;

			// Determine whether handle is endpoint
			bool endPoint = handleIndex == 0 || handleIndex == points.Count - 1;

			// If the handle is of the first or last segment then get the target node
			if (endPoint)
				UpdateTargetConnection(current, handleIndex > 0);

#if DEBUG
			if (targetConnection != null)
				System.Diagnostics.Debug.WriteLine("link target: " + targetConnection.Node);
#endif

			bool useTargetConnection = endPoint && targetConnection != null &&
				!(targetConnection.Node is DummyNode);

			// If a target node is above the link handle then the current position of the
			// latter is set to be the initial position of the link terminator on the target node
			points[handleIndex] = current = useTargetConnection ?
				targetConnection.AnchorPointDetails.DiagramLocation :
				Diagram.AlignPointToGrid(current);

			if (ist.Action == Action.Create)
				UpdatePoints(current);
			else if (ist.Action == Action.Modify)
				UpdateRelatedPoints(current, ist);

			OnShapeChanged(false, false);
		}

		protected internal override void EndDrag(InteractionState ist)
		{
			bool routed = false;
			int index = ist.AdjustmentHandle.Index;
			Point current = ist.CurrentPoint;

			// If there is a target node the adjusted link end is set to be at its bounds
			points[index] = current;
			if (index == 0 || index == points.Count - 1)
			{
				if (index == 0)
					SetupOriginConnection(targetConnection);
				else if (index == points.Count - 1)
					SetupDestConnection(targetConnection);

				points[index] = current = targetConnection.AnchorPointDetails.DiagramLocation;
				originConnection.SaveEndRelative();
				destinationConnection.SaveEndRelative();

				if (Action.Create == ist.Action)
				{
					if (IsReflexive())
						SetReflexive(ist.Action);
					else if (dynamic)
						UpdatePosFromOrgAndDest();
					else
					{
						UpdatePoints(EndPoint);
					}
					DoRoute();
				}
				else if (Action.Modify == ist.Action)
				{
					if (IsReflexive() && 
						(
						style == LinkStyle.Polyline && SegmentCount == 1 ||
						style == LinkStyle.Cascading && SegmentCount == 2
						)
						)
					{
						SetReflexive(ist.Action);
						return;
					}

					if ((index == 0 || index == points.Count - 1) && autoRoute)
						routed = DoRoute();
				}
			}

			// Calc adjusted point's neighborhood
			if (ist.Action == Action.Modify && !routed)
				UpdateRelatedPoints(current, ist);

			ResetCrossings();
			UpdateVisuals();
		}

		protected internal override bool AllowDrag(InteractionState ist)
		{
			int handleIndex = ist.AdjustmentHandle.Index;
			if (handleIndex != 0 &&
				handleIndex != ((ist.modifiedItem as DiagramLink).ControlPoints.Count - 1))
				return true;

			if (targetConnection == null)
				return Diagram.AllowUnconnectedLinks;

			if (!targetConnection.Node.AllowIncomingLinks && handleIndex == points.Count - 1)
				return false;

			return true;
		}

		private void UpdateHeadShape()
		{
			Pen.Apply(pathHeadOutline, headPen);
			RemoveDecorationChildren(headDecorations);
			// Head shape is positioned at the last point using the first different point as direction
			UpdateArrowShape(headShape, headShapeSize, pathHeadOutline, headDecorations,
				points[points.Count - 1], NextToLastDifferent());
		}

		private void UpdateBaseShape()
		{
			Pen.Apply(pathBaseOutline, headPen);
			RemoveDecorationChildren(baseDecorations);
			// Base shape is positioned at the first point using the first different point as direction
			UpdateArrowShape(baseShape, baseShapeSize, pathBaseOutline, baseDecorations,
				points[0], NextToFirstDifferent());
		}

		private Point NextToLastDifferent()
		{
			Point result = points[points.Count - 1];
			for (int i = points.Count - 2; i >= 0; i--)
			{
				if (!FP.EqualEpsilon(points[i], result))
					return points[i];
			}
			return result;
		}

		private Point NextToFirstDifferent()
		{
			Point result = points[0];
			for (int i = 1; i < points.Count; i++)
			{
				if (!FP.EqualEpsilon(points[i], result))
					return points[i];
			}
			return result;
		}

		private void UpdateIntermediateShapes()
		{
			if (intermediateShape == ArrowHeads.None)
				return;

			double offset = intermediateShapeSize / 2;
			int segments = SegmentCount;

			if (segments != intermediateOutlines.Count)
				InitIntermediateShapes();

			RemoveDecorationChildren(intermediateDecorations);

			Point pos, dir;
			Shape shape = intermediateShape;

			for (int i = 0; i < segments; i++)
			{
				System.Windows.Shapes.Path outline = intermediateOutlines[i];
				Pen.Apply(outline, headPen);

				if (LinkStyle.Bezier == style)
				{
					dir = Utilities.GetBezierPt(points, i, 0.45);
					pos = Utilities.GetBezierPt(points, i, 0.5);
				}
				else
				{
					dir = points[i];
					Point next = points[i + 1];
					shape = Utilities.Sqr(intermediateShapeSize) < Utilities.DistanceSq(dir, next) ?
						intermediateShape : null;

					Vector v = Utilities.Subtract(next, dir).Normalize();
					pos = Utilities.Mid(dir, next) + v * offset;
				}

				UpdateArrowShape(shape, intermediateShapeSize, outline,
					intermediateDecorations, pos, dir);
			}
		}

		internal void UpdateArrowShapes()
		{
			// Order is important for correct Z reponse of shape decorations
			UpdateBaseShape();
			UpdateIntermediateShapes();
			UpdateHeadShape();
		}

		#region DiagramItem Members

		/// <summary>
		/// Saves the location state of the link.
		/// </summary>
		/// <returns>A DiagramLinkState object.</returns>
		public override DiagramItemState SaveLocationState()
		{
			return
				new DiagramLinkState()
				{
					ControlPoints = new List<Point>(points)
				};
		}

		/// <summary>
		/// Restores a previously saved location state of the link.
		/// </summary>
		/// <param name="state">State previously created by SaveLocationState.</param>
		public override void RestoreLocationState(DiagramItemState state)
		{
			DiagramLinkState ls = state as DiagramLinkState;

			if (ls != null)
			{
				points = new List<Point>(ls.ControlPoints);
				OnShapeChanged(false, false);
			}
		}

		/// <summary>
		/// Determines whether a point is within hit test tolerance from the link.
		/// </summary>
		/// <param name="point">A point on the plane.</param>
		/// <returns>True if the point is within hit test tolerance from the link curve; otherwise false.</returns>
		public override bool ContainsPoint(Point point)
		{
			Rect b = GetBounds();
			double hitTest = Constants.GetLineHitTest(MeasureUnit);

			double hitMargin = hitTest / 2;
			double threshold = hitTest * 2 / 3;

			b = Utilities.Inflate(b, hitMargin, hitMargin);

			// Fast reject
			if (!b.Contains(point))
				return false;

			// Bezier test
			if (style == LinkStyle.Bezier)
				if (Utilities.DistToBezier(point, points, points.Count) < threshold)
					return true;

			// Cascading and polyline test
			if (style == LinkStyle.Polyline || style == LinkStyle.Cascading)
				if (Utilities.DistToPolyline(point, points, points.Count) < threshold)
					return true;

			return false;
		}

		#endregion


		#region InplaceEditable Members

		string InplaceEditable.GetTextToEdit()
		{
			return Text;
		}

		void InplaceEditable.SetEditedText(string newText)
		{
			Text = newText;
		}

		Rect InplaceEditable.GetEditRect(Point mousePosition)
		{
			Size size = new Size(100, 25);
			return new Rect(
					mousePosition.X - size.Width / 2, mousePosition.Y - size.Height / 2,
					size.Width, size.Height);
		}

		DiagramItem InplaceEditable.GetDiagramItem()
		{
			return this;
		}

		#endregion


		/// <summary>
		/// Head brush dependency property.
		/// </summary>
		public static readonly DependencyProperty HeadBrushProperty = DependencyProperty.Register(
			"HeadBrush", typeof(System.Windows.Media.Brush), typeof(DiagramLink),
			new PropertyMetadata(null, OnArrowheadBrushChanged)
			);

		/// <summary>
		/// Base brush dependency property.
		/// </summary>
		public static readonly DependencyProperty BaseBrushProperty = DependencyProperty.Register(
			"BaseBrush", typeof(System.Windows.Media.Brush), typeof(DiagramLink),
			new PropertyMetadata(null, OnArrowheadBrushChanged)
			);

		/// <summary>
		/// Intermediate brush dependency property.
		/// </summary>
		public static readonly DependencyProperty IntermediateBrushProperty = DependencyProperty.Register(
			"IntermediateBrush", typeof(System.Windows.Media.Brush), typeof(DiagramLink),
			new PropertyMetadata(null, OnArrowheadBrushChanged)
			);

		/// <summary>
		/// Text brush dependency property.
		/// </summary>
		public static readonly DependencyProperty TextBrushProperty =
			DependencyProperty.Register(
				"TextBrush", typeof(System.Windows.Media.Brush), typeof(DiagramLink),
				new PropertyMetadata(Brushes.Black)
				);

		/// <summary>
		/// Gets or sets the brush that will be used to fill head shape.
		/// </summary>
		[System.ComponentModel.Category("Appearance")]
		[System.ComponentModel.Description("Specifies the brush that will be used to fill head shape.")]
		public System.Windows.Media.Brush HeadBrush
		{
			get { return (System.Windows.Media.Brush)GetValue(HeadBrushProperty); }
			set { SetValue(HeadBrushProperty, value); }
		}

		private static void OnArrowheadBrushChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			DiagramLink link = d as DiagramLink;
			if (link != null)
				link.OnArrowheadBrushChanged(e.Property, e.NewValue as System.Windows.Media.Brush);
		}

		private void OnArrowheadBrushChanged(DependencyProperty property, System.Windows.Media.Brush brush)
		{
			if (property == HeadBrushProperty && pathHeadOutline != null)
				FillArrowhead(pathHeadOutline, brush);
			else if (property == BaseBrushProperty && pathBaseOutline != null)
				FillArrowhead(pathBaseOutline, brush);
			else if (property == IntermediateBrushProperty && intermediateOutlines != null)
			{
				foreach (System.Windows.Shapes.Path arrowHead in intermediateOutlines)
					FillArrowhead(arrowHead, brush);
			}
		}

		private void FillArrowhead(System.Windows.Shapes.Path arrowhead, System.Windows.Media.Brush brush)
		{
			if (brush == null)
				arrowhead.SetBinding(System.Windows.Shapes.Path.FillProperty, shapeFillBinding);
			else
				arrowhead.Fill = brush;
		}

		/// <summary>
		/// Gets or sets the brush that will be used to fill base shape.
		/// </summary>
		[System.ComponentModel.Category("Appearance")]
		[System.ComponentModel.Description("Specifies the brush that will be used to fill base shape.")]
		public System.Windows.Media.Brush BaseBrush
		{
			get { return (System.Windows.Media.Brush)GetValue(BaseBrushProperty); }
			set { SetValue(BaseBrushProperty, value); }
		}

		/// <summary>
		/// Gets or sets the brush that will be used to fill intermediate shapes.
		/// </summary>
		[System.ComponentModel.Category("Appearance")]
		[System.ComponentModel.Description("Specifies the brush that will be used to fill intermediate shapes.")]
		public System.Windows.Media.Brush IntermediateBrush
		{
			get { return (System.Windows.Media.Brush)GetValue(IntermediateBrushProperty); }
			set { SetValue(IntermediateBrushProperty, value); }
		}

		///<summary>
		/// Gets the link destination connection point.
		/// </summary>
		internal ConnectionPoint DestinationConnection
		{
			get { return destinationConnection; }
		}

		/// <summary>
		/// Gets the connection point of the link origin.
		/// </summary>
		internal ConnectionPoint OriginConnection
		{
			get { return originConnection; }
		}

		/// <summary>
		/// Gets or sets the node that is linked with the first segment of this link.
		/// </summary>
		public DiagramNode Origin
		{
			get
			{
				return originConnection == null ? null : originConnection.Node;
			}
			set
			{
				SetupOriginConnection(value);
				if (destinationConnection == null)
					return;
				PutEndPointsAtNodeBorders(Action.Modify, autoRoute);
				OnShapeChanged(false, false);
			}
		}

		internal void SetupOriginConnection(DiagramNode value)
		{
			ConnectionPoint oldConnection = originConnection;

			// even if creating a new link and Origin is set to null
			// save the current position, otherwise 0,0 is taken in
			// Checkpoint.ReachedTarget()
			DiagramNode origin = value ?? GetDummyNode();
			StartPoint = origin.GetCenter();
			originConnection = origin.CreateConnectionPoint(this, StartPoint, false);

			if (!Standalone)
			{
				if (oldConnection != null)
					oldConnection.RemoveLinkFromNode();
				originConnection.AddLinkToNode();
			}
		}

		internal DummyNode GetDummyNode()
		{
			return (Parent == null) ? new DummyNode(null) : Diagram.Dummy;
		}

		internal void SetupDestConnection(DiagramNode value)
		{
			ConnectionPoint oldConnection = destinationConnection;

			DiagramNode dest = value ?? GetDummyNode();
			destinationConnection = dest.CreateConnectionPoint(this, dest.GetCenter(), true);

			if (!Standalone)
			{
				if (oldConnection != null)
					oldConnection.RemoveLinkFromNode();
				destinationConnection.AddLinkToNode();
			}
		}

		internal void SetupOriginConnection(ConnectionPoint connectionPoint)
		{
			ConnectionPoint oldOrigin = originConnection;
			originConnection = connectionPoint;

			if (!Standalone)
			{
				if (oldOrigin != null)
					oldOrigin.RemoveLinkFromNode();
				originConnection.AddLinkToNode();
			}
		}

		internal void SetupDestConnection(ConnectionPoint connectionPoint)
		{
			ConnectionPoint oldDest = destinationConnection;
			destinationConnection = connectionPoint;

			if (!Standalone)
			{
				if (oldDest != null)
					oldDest.RemoveLinkFromNode();
				destinationConnection.AddLinkToNode();
			}
		}

		/// <summary>
		/// Moves the last control point to the specified location and
		/// rearranges the intermediate points between the link ends.
		/// </summary>
		/// <param name="p">New location of the last control point.</param>
		internal void UpdatePoints(Point p)
		{
			int ends = points.Count - 1;

			points[ends] = p;
			Point o = points[0];
			Point d = new Point(p.X - o.X, p.Y - o.Y);

			if (style == LinkStyle.Cascading)
			{
				cascadeStartHorizontal = cascadeOrientation == Orientation.Horizontal ||
					(cascadeOrientation == Orientation.Auto && Math.Abs(d.X) > Math.Abs(d.Y));

				ArrangePrpSegments(d.X, d.Y);
			}
			else
			{
				Point deltaP = new Point(d.X / ends, d.Y / ends);

				for (int i = 1; i < ends; i++)
				{
					points.RemoveAt(i);
					Point newP = new Point(o.X + i * deltaP.X, o.Y + i * deltaP.Y);
					points.Insert(i, newP);
				}
			}
		}

		private void UpdateEndPtsPrp()
		{
			int ends = points.Count;
			double o0 = points[1].X;
			double o1 = points[1].Y;
			double d0 = points[ends - 2].X;
			double d1 = points[ends - 2].Y;

			if (cascadeStartHorizontal)
				o1 = points[0].Y;
			else
				o0 = points[0].X;

			if (ends % 2 != 0)
			{
				if (cascadeStartHorizontal)
					d0 = points[ends - 1].X;
				else
					d1 = points[ends - 1].Y;
			}
			else
			{
				if (cascadeStartHorizontal)
					d1 = points[ends - 1].Y;
				else
					d0 = points[ends - 1].X;
			}

			if (SegmentCount == 2)
			{
				double x = cascadeStartHorizontal ? d0 : o0;
				double y = cascadeStartHorizontal ? o1 : d1;
				points[1] = new Point(x, y);
			}
			else if (SegmentCount == 3)
			{
				points[1] = new Point(o0, o1);
				if (cascadeStartHorizontal)
					points[ends - 2] = new Point(o0, d1);
				else
					points[ends - 2] = new Point(d0, o1);
			}
			else
			{
				points[1] = new Point(o0, o1);
				points[ends - 2] = new Point(d0, d1);
			}
		}

		/// <summary>
		/// Gets or sets the node that is linked with the last segment of this link.
		/// </summary>
		public DiagramNode Destination
		{
			get
			{
				return destinationConnection == null ? null : destinationConnection.Node;
			}
			set
			{
				SetupDestConnection(value);
				if (originConnection == null)
					return;
				PutEndPointsAtNodeBorders(Action.Modify, autoRoute);
				OnShapeChanged(false, false);
			}
		}

		/// <summary>
		/// Gets or sets the points from which the link is composed.
		/// </summary>
		public List<Point> ControlPoints
		{
			get { return points; }
			set { points = value; }
		}

		internal Point OriginPoint { get { return points[0]; } }
		internal Point DestinationPoint { get { return points[points.Count - 1]; } }

		/// <summary>
		/// Gets or sets whether the link ends will move automatically with their 
		/// origin/destination nodes, keeping constant relative distances.
		/// </summary>
		public bool Dynamic
		{
			get { return dynamic; }
			set { dynamic = value; }
		}

		/// <summary>
		/// Recalculates all necessary attributes of the link using its control points.
		/// </summary>
		public void UpdateFromPoints()
		{
			UpdateFromPoints(true);
        }

        /// <summary>
		/// Recalculates all necessary attributes of the link using its control points.
		/// </summary>
		public void UpdateFromPoints(bool updateGroups)
		{
			OnShapeChanged(updateGroups, true);

			if (style == LinkStyle.Cascading)
			{
				if (cascadeOrientation == Orientation.Auto)
					cascadeStartHorizontal = (points[0].X != points[1].X);
				else
					cascadeStartHorizontal = (cascadeOrientation == Orientation.Horizontal);
			}
		}

		///<summary>
		///Gets or sets the anchor point of the destination node the link is connected to.
		/// </summary>
		public int DestinationAnchor
		{
			get
			{
				return destinationConnection.AnchorPointIndex;
			}
			set
			{
				destinationConnection.AnchorPointIndex = value;
			}
		}

		///<summary>
		///Gets or sets the anchor point of the origin node the link is connected to.
		/// </summary>
		public int OriginAnchor
		{
			get
			{
				return originConnection.AnchorPointIndex;
			}
			set
			{
				originConnection.AnchorPointIndex = value;
			}
		}

		/// <summary>
		/// Gets or sets the coordinates of the first point that forms the diagram link.
		/// </summary>
		public Point StartPoint
		{
			get
			{
				return points[0];
			}
			set
			{
				points[0] = value;
			}
		}

		/// <summary>
		/// Gets or sets the coordinates of the last point that forms the diagram link.
		/// </summary>
		public Point EndPoint
		{
			get
			{
				return points[points.Count - 1];
			}
			set
			{
				points[points.Count - 1] = value;
			}
		}

		/// <summary>
		/// Gets or sets the layout of the head shape.
		/// </summary>
		public Shape HeadShape
		{
			get { return headShape; }
			set
			{
				if (headShape == value)
					return;

				headShape = value;
				UpdateHeadShape();
				UpdateVisuals();
			}
		}

		/// <summary>
		/// Gets or sets the layout of the base shape.
		/// </summary>
		public Shape BaseShape
		{
			get { return baseShape; }
			set
			{
				if (baseShape == value)
					return;

				baseShape = value;
				UpdateBaseShape();
				UpdateVisuals();
			}
		}

		/// <summary>
		/// Gets or sets the layout of the intermediate shapes.
		/// </summary>
		public Shape IntermediateShape
		{
			get { return intermediateShape; }
			set
			{
				if (intermediateShape == value)
					return;

				intermediateShape = value;
				InitIntermediateShapes();
				UpdateIntermediateShapes();
				UpdateVisuals();
			}
		}

		/// <summary>
		/// Gets or sets the size of the head shape.
		/// </summary>
		public double HeadShapeSize
		{
			get { return headShapeSize; }
			set
			{
				if (headShapeSize != value)
				{
					headShapeSize = value;
					UpdateHeadShape();
					UpdateVisuals();
				}
			}
		}

		/// <summary>
		/// Gets or sets the size of the base shape.
		/// </summary>
		public double BaseShapeSize
		{
			get { return baseShapeSize; }
			set
			{
				if (baseShapeSize != value)
				{
					baseShapeSize = value;
					UpdateBaseShape();
					UpdateVisuals();
				}
			}
		}

		/// <summary>
		/// Gets or sets the size of the intermediate shapes.
		/// </summary>
		public double IntermediateShapeSize
		{
			get { return intermediateShapeSize; }
			set
			{
				if (intermediateShapeSize != value)
				{
					intermediateShapeSize = value;
					UpdateIntermediateShapes();
					UpdateVisuals();
				}
			}
		}


		#region InplaceEditable Members

		/// <summary>
		/// Gets or sets the link's text.
		/// </summary>
		public string Text
		{
			get
			{
				return TextBlock.Text;
			}
			set
			{
				if (TextBlock.Text != value)
				{
					TextBlock.Text = value ?? "";
					UpdateVisuals();
				}
			}
		}


		/// <summary>
		/// Gets or sets the brush used to paint the text.
		/// </summary>
		public System.Windows.Media.Brush TextBrush
		{
			get { return (System.Windows.Media.Brush)GetValue(TextBrushProperty); }
			set { SetValue(TextBrushProperty, value); }
		}

		/// <summary>
		/// Gets or sets the text block that visualizes the link caption.
		/// </summary>
		public TextBlock TextBlock { get; private set; }
		#endregion


		/// <summary>
		/// Gets or sets the number of link segments.
		/// </summary>
		/// <remarks>Set this value to subdivide the link to several 
		/// straight segments.</remarks>
		public int SegmentCount
		{
			get { return (LinkStyle.Bezier == style) ? (points.Count - 1) / 3 : points.Count - 1; }
			set
			{
				if (SegmentCount == value)
					return;

				if (value <= 0)
					return;

				SetSegments(value);
				InitIntermediateShapes();
				UpdateVisuals();
			}
		}

		private void SetSegments(int segments)
		{
			int pointsCount = (((style == LinkStyle.Bezier) ? 3 : 1) * segments + 1);
			while (pointsCount > points.Count)
				points.Add(EndPoint);
			while (pointsCount < points.Count)
				points.RemoveAt(points.Count - 2);

			FreeData(RuntimeDataKey.LinkCrossings);
		}

		#region Persistence

		protected internal override void SaveToXml(XElement xmlElement, XmlPersistContext context)
		{
			base.SaveToXml(xmlElement, context);

			context.WriteItemReference(Origin is DummyNode ? null : Origin, "Origin", xmlElement);
			context.WritePointF(originConnection.RelativePosition, "OriginRelative", xmlElement);
			context.WriteInt(OriginAnchor, "OriginAnchor", xmlElement);

			context.WriteItemReference(Destination is DummyNode ? null : Destination, "Destination", xmlElement);
			context.WritePointF(destinationConnection.RelativePosition, "DestinationRelative", xmlElement);
			context.WriteInt(DestinationAnchor, "DestinationAnchor", xmlElement);

			if (Origin.HasItems)
				context.WriteInt(OriginIndex, "OriginRow", xmlElement);

			if (Destination.HasItems)
				context.WriteInt(DestinationIndex, "DestinationRow", xmlElement);

			context.WriteInt((int)style, "Style", xmlElement);
			context.WriteInt(SegmentCount, "SegmentCount", xmlElement);
			context.WritePointCollection(points, "Points", xmlElement);
			context.WriteBool(dynamic, "Dynamic", xmlElement);
			context.WriteBool(autoRoute, "AutoRoute", xmlElement);

			context.WriteInt((int)cascadeOrientation, "CascadeOrientation", xmlElement);
			context.WriteBool(cascadeStartHorizontal, "CascadeStartHorizontal", xmlElement);

			context.WriteString(Text, "Text", xmlElement);
			context.WriteBool(AllowMoveStart, "AllowMoveStart", xmlElement);
			context.WriteBool(AllowMoveEnd, "AllowMoveEnd", xmlElement);

			context.WritePen(headPen, "HeadPen", xmlElement);
			context.WriteShape(headShape, "HeadShape", xmlElement);
			context.WriteShape(baseShape, "BaseShape", xmlElement);
			context.WriteShape(intermediateShape, "IntermediateShape", xmlElement);
			context.WriteFloat(headShapeSize, "HeadShapeSize", xmlElement);
			context.WriteFloat(baseShapeSize, "BaseShapeSize", xmlElement);
			context.WriteFloat(intermediateShapeSize, "IntermediateShapeSize", xmlElement);

			object val = ReadLocalValue(TextBrushProperty);
			if (val != DependencyProperty.UnsetValue)
				context.WriteBrush(TextBrush, "TextBrush", xmlElement);

			context.WriteBrush(HeadBrush, "HeadBrush", xmlElement);
			context.WriteBrush(BaseBrush, "BaseBrush", xmlElement);
			context.WriteBrush(IntermediateBrush, "IntermediateBrush", xmlElement);
		}

		protected internal override void LoadFromXml(XElement xmlElement, XmlPersistContext context)
		{
			base.LoadFromXml(xmlElement, context);

			points = context.ReadPointCollection("Points", xmlElement);

			DiagramNode origin = context.ReadItemReference("Origin", xmlElement) as DiagramNode;
			if (origin == null)
				origin = context.Diagram.Dummy;

			originConnection = origin.CreateConnectionPoint(this, points[0], false);
			originConnection.RelativePosition = context.ReadPointF("OriginRelative", xmlElement);
			originConnection.AnchorPointDetails.Index = context.ReadInt("OriginAnchor", xmlElement);
			originConnection.Row = context.ReadInt("OriginRow", xmlElement);
			originConnection.UpdateRow(originConnection.Row);

			DiagramNode destination = (context.ReadItemReference("Destination", xmlElement) as DiagramNode) ??
				context.Diagram.Dummy;
			destinationConnection = destination.CreateConnectionPoint(this, points[points.Count - 1], true);
			destinationConnection.RelativePosition = context.ReadPointF("DestinationRelative", xmlElement);
			DestinationAnchor = context.ReadInt("DestinationAnchor", xmlElement);
			destinationConnection.Row = context.ReadInt("DestinationRow", xmlElement);
			destinationConnection.UpdateRow(destinationConnection.Row);

			style = (LinkStyle)context.ReadInt("Style", xmlElement);
			dynamic = context.ReadBool("Dynamic", xmlElement);
			autoRoute = context.ReadBool("AutoRoute", xmlElement);

			cascadeOrientation = (Orientation)context.ReadInt("CascadeOrientation", xmlElement);
			cascadeStartHorizontal = context.ReadBool("CascadeStartHorizontal", xmlElement);
			Text = context.ReadString("Text", xmlElement);
			AllowMoveStart = context.ReadBool("AllowMoveStart", xmlElement, true);
			AllowMoveEnd = context.ReadBool("AllowMoveEnd", xmlElement, true);
			HeadPen = context.ReadPen("HeadPen", xmlElement);
			
			if (context.ClassVersion > 1)
			{
				baseShape = context.ReadShape("BaseShape", xmlElement, ArrowHeads.None);
				intermediateShape = context.ReadShape("IntermediateShape", xmlElement, ArrowHeads.None);
				headShape = context.ReadShape("HeadShape", xmlElement, ArrowHeads.None);
			}
			else
			{
				headShape = Utilities.HeadShapeFromOldId(context.ReadInt("HeadShape", xmlElement));
				baseShape = Utilities.HeadShapeFromOldId(context.ReadInt("BaseShape", xmlElement));
				intermediateShape = Utilities.HeadShapeFromOldId(context.ReadInt("IntermediateShape", xmlElement));
			}
			
			headShapeSize = context.ReadFloat("HeadShapeSize", xmlElement);
			baseShapeSize = context.ReadFloat("BaseShapeSize", xmlElement);
			intermediateShapeSize = context.ReadFloat("IntermediateShapeSize", xmlElement);
			
			UpdateArrowShapes();
			InitIntermediateShapes();

			System.Windows.Media.Brush brush = context.ReadBrush("TextBrush", xmlElement);
			if (brush != null)
				TextBrush = brush;

			if (xmlElement.Element("HeadBrush") != null)
				HeadBrush = context.ReadBrush("HeadBrush", xmlElement);

			if (xmlElement.Element("BaseBrush") != null)
				BaseBrush = context.ReadBrush("BaseBrush", xmlElement);

			if (xmlElement.Element("IntermediateBrush") != null)
				IntermediateBrush = context.ReadBrush("IntermediateBrush", xmlElement);
		}

		#endregion

		#region Arrows

		private void RemoveDecorationChildren(List<System.Windows.Shapes.Path> decorations)
		{
			foreach(System.Windows.Shapes.Path d in decorations)
				canvas.Children.Remove(d);
			decorations.Clear();
		}

		internal void UpdateArrowShape(Shape shape, double shapeSize,
			System.Windows.Shapes.Path outline, List<System.Windows.Shapes.Path> decorations,
			Point pos, Point dir)
		{
			if (shape == null)
			{
				outline.Data = null;
			}
			else
			{
				outline.Data = shape.CreateOutlineGeometry(shapeSize, shapeSize);

				Vector q = Utilities.Subtract(pos, dir);
				double angle = 90 + Utilities.Degrees(Math.Atan2(q.Y, q.X));
				Vector o = Utilities.Subtract(pos, Utilities.TopLeft(bounds));
				double ratio = shapeSize / 100;

				Transform t = new TransformGroup()
				{
					Children =
						{
							new RotateTransform() { Angle = angle, CenterX = 100 / 2 },
							new TranslateTransform() { X = -100 / 2 },
							new ScaleTransform() { ScaleX = ratio, ScaleY = ratio },
							new TranslateTransform() { X = o.X, Y = o.Y }
						}
				};

				outline.Data.Transform = t;
				
				List<System.Windows.Shapes.Path> outs = shape.CreateDecorationGeometry(shapeSize, shapeSize, null);
				decorations.AddRange(outs);
				foreach(System.Windows.Shapes.Path p in outs)
				{
					p.Data.Transform = t;
					Pen.Apply(p, HeadPen);
					canvas.Children.Add(p);
				}
			}
		}

		#endregion

		protected internal override void OnLoad()
		{
			base.OnLoad();
			UpdateArrowShapes();
			OnShapeChanged(false, false);
		}

		internal bool Standalone { get { return standalone; } }

		/// <summary>
		/// Gets or sets the pen used to draw the arrowhead shapes.
		/// </summary>
		public Pen HeadPen
		{
			get { return headPen; }
			set
			{
				headPen = value == null ? pen.Clone() : value.Clone();
				Pen.Apply(pathBaseOutline, headPen);

				List<System.Windows.Shapes.Path>[] shapeLists = new List<System.Windows.Shapes.Path>[] {
					baseDecorations, intermediateOutlines, intermediateDecorations, headDecorations };
				foreach (List<System.Windows.Shapes.Path> shapeList in shapeLists)
				{
					foreach (System.Windows.Shapes.Path shapePath in shapeList)
						Pen.Apply(shapePath, headPen);
				}

				Pen.Apply(pathHeadOutline, headPen);
			}
		}

		/// <summary>
		/// Gets or sets the style of the link.
		/// </summary>
		public LinkStyle Style
		{
			get { return style; }
			set
			{
				if (style == value)
					return;

				bool arrange = true;
				if (value == LinkStyle.Polyline && style == LinkStyle.Cascading)
					arrange = false;

				int segments = SegmentCount;
				if (value != LinkStyle.Bezier)
				{
					if (IsReflexive() && segments < 3)
						return;
				}

				style = value;
				if (IsReflexive() && style == LinkStyle.Cascading)
					SetSegments(3);
				else if (style == LinkStyle.Cascading && segments == 1)
					SetSegments(2);
				else
					SetSegments(segments);

				InitIntermediateShapes();
				if (arrange)
					ArrangePoints(Anchoring.Keep, false);
				UpdateVisuals();
			}
		}

		internal LinkStyle Shape
		{
			get { return Style; }
			set { Style = value; }
		}

		internal bool CascadeEndHorizontal
		{
			get
			{
				int segments = points.Count - 1;
				return (cascadeStartHorizontal && segments % 2 != 0) ||
					(!cascadeStartHorizontal && segments % 2 == 0);
			}
		}

		internal void ArrangePoints(Anchoring keepAnchorsPos, bool moveEnds)
		{
			if (IsReflexive())
			{
				if (style == LinkStyle.Cascading)
				{
					if (points.Count % 2 == 0)
						SetSegments(3);

					Rect nodeRect = originConnection.Node.Bounds;
					double width = nodeRect.Width;
					points[0] = originConnection.Node.GetTopIntr(1.0 / 3);
					points[points.Count - 1] = originConnection.Node.GetTopIntr(2.0 / 3);

					for (int i = 0; i < points.Count / 2 - 1; i++)
					{
						points[1 + i] = new Point(points[0].X, points[0].Y - width / 3);
						points[points.Count - 2 - i] = new Point(points[points.Count - 1].X, points[0].Y - width / 3);
					}

					if (points.Count % 2 == 1)
						points[points.Count / 2] = new Point(points[points.Count - 1].X, points[0].Y - width / 3);

					cascadeStartHorizontal = false;
				}
				else
				{
					Point top = originConnection.Node.GetTopMiddleIntr();
					points[0] = points[points.Count - 1] = top;

					for (int i = 0; i < points.Count / 2 - 1; i++)
					{
						points[1 + i] = new Point(top.X - Utilities.GetReflWth2(), top.Y - Utilities.GetReflHth());
						points[points.Count - 2 - i] = new Point(top.X + Utilities.GetReflWth2(), top.Y - Utilities.GetReflHth());
					}

					if (points.Count % 2 == 1)
						points[points.Count / 2] = new Point(top.X, top.Y - 1.5 * Utilities.GetReflHth());
				}
			}
			else
			{
				int segments = points.Count - 1;

				bool keepOrigin = keepAnchorsPos == Anchoring.Keep && OriginAnchor > -1;
				if (keepOrigin)
				{
					Point anchorPos = new Point();
					if (originConnection.GetAnchorPos(OriginAnchor, ref anchorPos))
						points[0] = anchorPos;
				}

				bool keepDest = keepAnchorsPos == Anchoring.Keep && DestinationAnchor > -1;
				if (keepDest)
				{
					Point anchorPos = new Point();
					if (destinationConnection.GetAnchorPos(DestinationAnchor, ref anchorPos))
						points[points.Count - 1] = anchorPos;
				}

				if (moveEnds && !originConnection.NodesIntersect(destinationConnection))
				{
					if (!keepOrigin)
						points[0] = originConnection.GetIntersection(
							originConnection.GetInitialPoint(), points[points.Count - 1]);
					if (!keepDest)
						points[points.Count - 1] = destinationConnection.GetIntersection(
							destinationConnection.GetInitialPoint(), points[0]);
				}

				if (keepAnchorsPos == Anchoring.Reassign)
				{
					int orgnAnchor = -1;
					int destAnchor = -1;
					points[0] = originConnection.Node.GetNearestAnchor(points[0], this, false, ref orgnAnchor);
					points[points.Count - 1] = destinationConnection.Node.GetNearestAnchor(
						points[points.Count - 1], this, true, ref destAnchor);
					SetOrgnAnchor(orgnAnchor);
					SetDestAnchor(destAnchor);
				}

				if (style == LinkStyle.Cascading)
				{
					bool freeOrigin = keepAnchorsPos == Anchoring.Ignore || OriginAnchor == -1;
					bool freeDest = keepAnchorsPos == Anchoring.Ignore || DestinationAnchor == -1;

					if (moveEnds)
					{
						if (freeOrigin)
							points[0] = originConnection.GetInitialPoint();
						if (freeDest)
							points[points.Count - 1] = destinationConnection.GetInitialPoint();
					}

					if (cascadeOrientation == Orientation.Auto)
						cascadeStartHorizontal =
							Math.Abs(points[0].X - points[points.Count - 1].X) >
							Math.Abs(points[0].Y - points[points.Count - 1].Y);
					else
						cascadeStartHorizontal = cascadeOrientation == Orientation.Horizontal;

					if (!originConnection.NodesIntersect(destinationConnection))
					{
						Rect orgRect = originConnection.Node.Bounds;
						Rect destRect = destinationConnection.Node.Bounds;
						double dist = (orgRect.Width + orgRect.Height + destRect.Width + destRect.Height) * 2;

						Point start = points[0];
						Point end = points[points.Count - 1];

						Point orgLeft = originConnection.GetIntersection(start, new Point(start.X - dist, start.Y));
						Point orgTop = originConnection.GetIntersection(start, new Point(start.X, start.Y - dist));
						Point orgRight = originConnection.GetIntersection(start, new Point(start.X + dist, start.Y));
						Point orgBottom = originConnection.GetIntersection(start, new Point(start.X, start.Y + dist));
						Point destLeft = destinationConnection.GetIntersection(end, new Point(end.X - dist, end.Y));
						Point destTop = destinationConnection.GetIntersection(end, new Point(end.X, end.Y - dist));
						Point destRight = destinationConnection.GetIntersection(end, new Point(end.X + dist, end.Y));
						Point destBottom = destinationConnection.GetIntersection(end, new Point(end.X, end.Y + dist));

						bool oddPoints = points.Count % 2 == 1;
						if (moveEnds)
						{
							if (freeOrigin)
							{
								if (cascadeStartHorizontal && !oddPoints)
									points[0] = orgRight.X < destLeft.X ? orgRight : orgLeft;
								else if (cascadeStartHorizontal && oddPoints)
									points[0] = orgLeft.X > destRight.X ? orgLeft : orgRight;
								else if (!cascadeStartHorizontal && !oddPoints)
									points[0] = orgBottom.Y < destTop.Y ? orgBottom : orgTop;
								else
									points[0] = orgTop.Y > destBottom.Y ? orgTop : orgBottom;
							}

							if (freeDest)
							{
								if (cascadeStartHorizontal && !oddPoints)
									points[points.Count - 1] = orgRight.X < destLeft.X ? destLeft : destRight;
								else if (cascadeStartHorizontal && oddPoints)
									points[points.Count - 1] = orgLeft.Y < destTop.Y ? destTop : destBottom;
								else if (!cascadeStartHorizontal && !oddPoints)
									points[points.Count - 1] = orgBottom.Y < destTop.Y ? destTop : destBottom;
								else
									points[points.Count - 1] = orgTop.X < destLeft.X ? destLeft : destRight;
							}
						}
					}

					ArrangePrpSegments(
						points[points.Count - 1].X - points[0].X,
						points[points.Count - 1].Y - points[0].Y);
				}
				else
				{
					for (int i = 1; i < points.Count - 1; i++)
					{
						points[i] = new Point(
							points[0].X + i * (points[points.Count - 1].X - points[0].X) / segments,
							points[0].Y + i * (points[points.Count - 1].Y - points[0].Y) / segments);
					}
				}
			}
		}

		internal bool CascadeStartHorizontal
		{
			get { return cascadeStartHorizontal; }
			set { cascadeStartHorizontal = value; }
		}

		internal bool SilentAutoRoute
		{
			set { autoRoute = value; }
		}

		/// <summary>
		/// Gets or sets whether the link is routed automatically around obstacles.
		/// </summary>
		public bool AutoRoute
		{
			get { return autoRoute; }
			set
			{
				if (autoRoute == value)
					return;

				autoRoute = value;
			}
		}

		/// <summary>
		/// Routes the link around obstacles.
		/// </summary>
		/// <returns>True if a route was found; otherwise false.</returns>
		public bool Route()
		{
			return DoRoute(true, false, null);
		}

		internal bool DoRoute()
		{
			if (IsReflexive())
				return false;

			return DoRoute(false, originConnection, destinationConnection, false, null);
		}

		internal void InitRoute(RoutingOptions options)
		{
			if (options.Anchoring == Anchoring.Reassign)
				PutEndPointsAtNodeBorders(Action.Create, true, originConnection, destinationConnection);
		}

		internal bool DoRoute(bool force, bool checkReflexive, DiagramItemCollection obstacles)
		{
			if (checkReflexive && IsReflexive())
				return false;

			return DoRoute(force, originConnection, destinationConnection, false, obstacles);
		}

		internal bool DoRoute(bool force, ConnectionPoint originConnection,
			ConnectionPoint destConnection, bool nowCreating, DiagramItemCollection obstacles)
		{
			if (!force && !autoRoute)
				return false;

			if (Parent == null || Diagram.DontRouteForAwhile)
				return false;

			bool routed;
			if (Diagram.LinkRouter is GridRouter)
			{
				IxvoTran.Layout.RouteDescriptor descriptor =
					CreateRouteDescriptor(originConnection, destConnection, nowCreating, obstacles);
				List<PointI> route = descriptor != null ? IxvoTran.Layout.Router.Route(descriptor) : null;
				((Routable)this).ApplyRoute(route, descriptor, null);
				OnShapeChanged(false, false);
				routed = route != null;
			}
			else
			{
				InitRoute(Diagram.RoutingOptions);
				routed = Diagram.LinkRouter.RouteLink(this);
			}

			return routed;
		}

		private void OnShapeChanged(bool updateGroups, bool updateConnections)
		{
			if (updateConnections)
				SaveEndsRelative();

			ResetCrossings(bounds);
			bounds = GetBounds();
			ResetCrossings(bounds);
			UpdateVisuals();
		}

		internal void SaveEndsRelative()
		{
			originConnection.SaveEndRelative();
			destinationConnection.SaveEndRelative();
		}

		#region Fields

		private Binding shapeFillBinding;
		
		bool standalone = false;

		private Pen headPen;

		private ConnectionPoint originConnection;
		private ConnectionPoint destinationConnection;
		private List<Point> points;
        internal Rect bounds;
		private bool dynamic;

		private Shape headShape;
		private Shape baseShape;
		private Shape intermediateShape;

		private double headShapeSize;
		private double baseShapeSize;
		private double intermediateShapeSize;

		private List<System.Windows.Shapes.Path> headDecorations = new List<System.Windows.Shapes.Path>();
		private List<System.Windows.Shapes.Path> baseDecorations = new List<System.Windows.Shapes.Path>();
		private List<System.Windows.Shapes.Path> intermediateDecorations = new List<System.Windows.Shapes.Path>();
		private List<System.Windows.Shapes.Path> intermediateOutlines = new List<System.Windows.Shapes.Path>();

		private System.Windows.Shapes.Path path;
		private System.Windows.Shapes.Path pathBaseOutline;
		private System.Windows.Shapes.Path pathHeadOutline;

		private LinkStyle style;
		private Canvas canvas;

		private bool autoRoute;
		private bool cascadeStartHorizontal = true;
		private Orientation cascadeOrientation = Orientation.Auto;
		private ConnectionPoint targetConnection;

		#endregion

		#region Link Editing
		// The prodecure of selecting links is the same as the 
		// procedure for selecting shapes. The only difference 
		// is that we need to perform non-rectangular intersection 
		// test. The next property specifies whether the end
		// waypoint of the link can be moved in interactive or 
		// programmatic manner:

		private static TextBlock clickBlock;
		private static Point clickPoint;
		private static DateTime clickTime;

		void OnTextBlockMouseDown(object sender, MouseButtonEventArgs e)
		{
			if (Diagram != null && clickBlock == sender &&
				Utilities.Distance(clickPoint, e.GetPosition(clickBlock)) < 3 &&
				(DateTime.Now - clickTime).TotalMilliseconds < 500)
				Diagram.OnDoubleClicked(this, e.GetPosition(Diagram.DocumentPlane), MouseButton.Left);

			clickBlock = sender as TextBlock;
			clickPoint = e.GetPosition(clickBlock);
			clickTime = DateTime.Now;
		}

		/// <summary>
		/// AllowMoveStart dependency property.
		/// </summary>
		public static DependencyProperty AllowMoveStartProperty = DependencyProperty.Register(
			"AllowMoveStart", typeof(bool), typeof(DiagramLink),
			new PropertyMetadata(true)
			);

		/// <summary>
		/// AllowMoveEnd dependency property.
		/// </summary>
		public static DependencyProperty AllowMoveEndProperty = DependencyProperty.Register(
			"AllowMoveEnd", typeof(bool), typeof(DiagramLink),
			new PropertyMetadata(true)
			);

		/// <summary>
		/// Determines whether test for intersection with the first waypoint is made.
		/// </summary>
		public bool AllowMoveStart
		{
			get { return (bool)GetValue(AllowMoveStartProperty); }
			set { SetValue(AllowMoveStartProperty, value); }
		}

		/// <summary>
		/// Determines whether test for intersection with the last waypoint is made.
		/// </summary>
		public bool AllowMoveEnd
		{
			get { return (bool)GetValue(AllowMoveEndProperty); }
			set { SetValue(AllowMoveEndProperty, value); }
		}

		///<summary>
		/// Determines whether a specific adjustment handle is hit at a given mouse
		///	position. This method is used in the link selection procedure.
		/// </summary>
		/// <param name="pt">Test point in gui coordinates.</param>
		/// <param name="handle">Will receive the index of the hit handle.</param>
		public override bool HitTestHandle(Point pt, ref int handle)
		{
			double hs = Diagram == null ? GraphicsUnit.Millimeter.Convert(1, MeasureUnit) :
				Diagram.AdjustmentHandlesSize;
			for (int i = 0; i < points.Count; i++)
			{
				Point p = points[i];
				if (Math.Abs(p.X - pt.X) <= hs / 2 &&
					Math.Abs(p.Y - pt.Y) <= hs / 2)
				{
					if ((i == 0 && !AllowMoveStart) ||
						(i == points.Count - 1 && !AllowMoveEnd))
						continue;

					handle = i;
					return true;
				}
			}
			return false;
		}

		internal override bool CanModify(int handle)
		{
			if (handle == 0 && !AllowMoveStart)
				return false;
			else if (handle == points.Count - 1 && !AllowMoveEnd)
				return false;
			else
				return true;
		}

		internal override Point GetHandlePosition(int handle)
		{
			return points[handle];
		}

		#endregion

		/// <summary>
		/// Retrieves the state of the link.
		/// </summary>
		/// <returns>A DiagramLinkState object.</returns>
		protected internal override DiagramItemState SaveState()
		{
			DiagramLinkState s = base.SaveState() as DiagramLinkState;

			s.ControlPoints = new List<Point>(points);
			s.originConnection = originConnection.Clone(this, Origin);
			s.destinationConnection = destinationConnection.Clone(this, Destination);
			s.style = style;
			s.autoRoute = autoRoute;
			s.dynamic = dynamic;
			s.Text = Text;
			s.textBrush = TextBrush;

			s.headShape = headShape;
			s.baseShape = baseShape;
			s.intermediateShape = intermediateShape;

			s.headShapeSize = headShapeSize;
			s.baseShapeSize = baseShapeSize;
			s.intermediateShapeSize = intermediateShapeSize;
			
			s.headPen = headPen;
			s.cascadeStartHorizontal = cascadeStartHorizontal;
			s.cascadeOrientation = cascadeOrientation;

			s.allowMoveStart = AllowMoveStart;
			s.allowMoveEnd = AllowMoveEnd;

			return s;
		}

		/// <summary>
		/// Restores a previously saved state of the diagram link.
		/// </summary>
		/// <param name="itemState">State previously created by SaveState.</param>
		protected internal override void RestoreState(DiagramItemState itemState)
		{
			base.RestoreState(itemState);
			DiagramLinkState s = itemState as DiagramLinkState;

			originConnection.RemoveLinkFromNode();
			originConnection = s.originConnection.Clone(this, s.originConnection.Node);
			originConnection.AddLinkToNode();

			destinationConnection.RemoveLinkFromNode();
			destinationConnection = s.destinationConnection.Clone(this, s.destinationConnection.Node);
			destinationConnection.AddLinkToNode();

			style = s.style;
			autoRoute = s.autoRoute;
			dynamic = s.dynamic;
			Text = s.Text;
			TextBrush = s.textBrush;

			headShape = s.headShape;
			baseShape = s.baseShape;
			intermediateShape = s.intermediateShape;

			headShapeSize = s.headShapeSize;
			baseShapeSize = s.baseShapeSize;
			intermediateShapeSize = s.intermediateShapeSize;

			headPen = s.headPen;
			cascadeStartHorizontal = s.cascadeStartHorizontal;
			cascadeOrientation = s.cascadeOrientation;

			AllowMoveStart = s.allowMoveStart;
			AllowMoveEnd = s.allowMoveEnd;

			RestoreLocationState(s);
		}

		/// <summary>
		/// Creates a new DiagramLinkState object.
		/// </summary>
		/// <returns>A new instance of DiagramLinkState.</returns>
		protected internal override DiagramItemState CreateState()
		{
			return new DiagramLinkState();
		}

		#region CrossingIntersection

		// This class represents the result from testing the link with all 
		// other links and containing the intersection points
		private class CrossingsData
		{
			public List<PointCollection> SegmentCrossings;

			// Initializes an instance of the class with a number
			// of segments that the test link uses
			public CrossingsData(int segments)
			{
				SegmentCrossings = new List<PointCollection>(segments);
				for (int i = 0; i < segments; i++)
					SegmentCrossings.Add(new PointCollection());
			}
		}

		internal void ResetCrossings(Rect invalidRect)
		{
			if (invalidRect.IsEmpty || Diagram == null ||
				Diagram.LinkCrossings == LinkCrossings.Straight)
				return;

			FreeData(RuntimeDataKey.LinkCrossings);

			int z = Standalone ? Diagram.Items.Count : ZIndex;
			DiagramLinkCollection links = Diagram.GetLinksFromZ(
				Diagram.LinkCrossings != LinkCrossings.Arcs, z);
			for (int i = 0; i < links.Count; i++)
			{
				DiagramLink link = links[i];
				Rect rect = link.GetBounds();
				if (Utilities.IntersectsWith(rect, invalidRect))
				{
					link.FreeData(RuntimeDataKey.LinkCrossings);
					link.UpdateVisuals();
				}
			}
		}

		internal void ResetCrossings()
		{
			if (Diagram == null || Diagram.LinkCrossings == LinkCrossings.Straight)
				return;

			ResetCrossings(GetBounds());
		}

		private CrossingsData GetCrossings()
		{
			CrossingsData cd = GetData(RuntimeDataKey.LinkCrossings) as CrossingsData;
			if (cd != null && cd.SegmentCrossings.Count == SegmentCount)
				return cd;

			double r = Diagram.CrossingRadius;
			double r_sqr = r * r;
			Rect rect = GetBounds();
			List<Point> ipts = new List<Point>();
			Point ip = new Point();
			cd = new CrossingsData(SegmentCount);
			SetData(RuntimeDataKey.LinkCrossings, cd);
			int z = Standalone ? Diagram.Items.Count : ZIndex;
			bool arcs = (Diagram.LinkCrossings == LinkCrossings.Arcs);
			DiagramLinkCollection links = Diagram.GetLinksFromZ(arcs, z);

			for (int i = 0; i < SegmentCount; i++)
			{
				Point p0 = points[i];
				Point p1 = points[i + 1];
				if (p0 == p1) continue;

				for (int j = 0; j < links.Count; j++)
				{
					DiagramLink other = links[j];
					if (!other.Visible || other.Style == LinkStyle.Bezier)
						continue;

					Rect orect = other.GetBounds();
					if (!Utilities.IntersectsWith(orect, rect))
						continue;

					for (int k = 0; k < other.SegmentCount; k++)
					{
						Point p2 = other.points[k];
						Point p3 = other.points[k + 1];
						if (p2 == p3) continue;

						if (Utilities.SegmentIntersect(p0, p1, p2, p3, ref ip) &&
							Utilities.DistanceSq(p0, ip) > r_sqr &&
							Utilities.DistanceSq(p1, ip) > r_sqr &&
							Utilities.DistanceSq(p2, ip) > r_sqr &&
							Utilities.DistanceSq(p3, ip) > r_sqr)
							ipts.Add(ip);
					}
				}

				ipts.Sort(new CloserDistance(p0));

				CloserDistance cd0 = new CloserDistance(p0);
				PointCollection bp = cd.SegmentCrossings[i];

				bp.Add(p0);
				for (int j = 0; j < ipts.Count; j++)
				{
					ip = ipts[j];
					Vector v = Utilities.Subtract(p1, p0).Normalize() * r;

					bp.Add(ip - v);
					bp.Add(ip + v);
				}
				bp.Add(p1);

				// sort points and remove overlapping gaps
				for (int j = 1; j < bp.Count - 2; )
				{
					Point p = bp[j];
					Point p2 = bp[j + 1];

					if (cd0.Compare(p, p2) > 0 || Utilities.Distance(p, p2) < Constants.GetMillimeter(Diagram.MeasureUnit) / 2)
					{
						bp.RemoveAt(j); bp.RemoveAt(j);
					}
					else
						j++;
				}
				ipts.Clear();
			}

			return cd;
		}

		private class CloserDistance : IComparer<Point>
		{
			private Point compareWith;

			public CloserDistance(Point compareWith)
			{
				this.compareWith = compareWith;
			}

			public int Compare(Point _Left, Point _Right)
			{
				if (_Left == _Right) return 0;

				double d1 = (compareWith.X - _Left.X) * (compareWith.X - _Left.X);
				d1 += (compareWith.Y - _Left.Y) * (compareWith.Y - _Left.Y);

				double d2 = (compareWith.X - _Right.X) * 
					(compareWith.X - _Right.X);
				d2 += (compareWith.Y - _Right.Y) * (compareWith.Y - _Right.Y);

				if (Math.Abs(d1 - d2) < double.Epsilon) return 0;
				return d1 < d2 ? -1 : 1;
			}
		}

		#endregion CrossingIntersection

		#region Layout Algorithms

		private class RouteDescriptor : IxvoTran.Layout.RouteDescriptor
		{
			public RouteDescriptor(
				RoutingGrid routingGrid,
				RoutingOptions routingOptions,
				Rect routeBounds,
				PointI start,
				int oNearest,
				PointI end,
				int dNearest,
				IxvoTran.Layout.RouteHeuristics routeHeuristics,
				ConnectionPoint originConnection,
				ConnectionPoint destConnection)
			{
				this.routingGrid = routingGrid;
				this.routingOptions = routingOptions;
				this.routeBounds = routeBounds;
				this.start = start;
				this.oNearest = oNearest;
				this.end = end;
				this.dNearest = dNearest;
				this.routeHeuristics = routeHeuristics;
				this.originConnection = originConnection;
				this.destConnection = destConnection;
			}

			internal ConnectionPoint originConnection;
			internal ConnectionPoint destConnection;
		}

		void Routable.ApplyRoute(List<PointI> routePoints,
			IxvoTran.Layout.RouteDescriptor routeDescriptor,
			List<Point> resultPoints)
		{
			if (routePoints != null)
			{
				RouteDescriptor rd = routeDescriptor as RouteDescriptor;
				ConnectionPoint originConnection = rd.originConnection;
				ConnectionPoint destConnection = rd.destConnection;

				Rect routeBounds = rd.routeBounds;
				double gridSize = rd.routingOptions.GridSize;
				Point o = points[0];
				Point d = points[points.Count - 1];

				if (style == LinkStyle.Cascading && routePoints.Count == 2 &&
					o.X != d.X && o.Y != d.Y)
				{
					PointI r0 = routePoints[0];
					PointI r1 = routePoints[routePoints.Count - 1];
					if (r0.X == r1.X || r0.Y == r1.Y)
					{
						PointI M = new PointI((r0.X + r1.X) / 2, (r0.Y + r1.Y) / 2);
						routePoints.Insert(1, M);
						routePoints.Insert(1, M);
					}
				}

				points = new List<Point>(Enumerable.Repeat(new Point(), routePoints.Count));
				points[0] = o;
				points[points.Count - 1] = d;

				int i = routePoints.Count - 1;
				for (i--; i > 0; i--)
				{
					PointI ri = routePoints[i];
					Point p = new Point(0, 0);
					p.X = routeBounds.X + ri.X * gridSize + gridSize / 2;
					p.Y = routeBounds.Y + ri.Y * gridSize + gridSize / 2;
					if (i == 1)
					{
						if (ri.Y == routePoints[0].Y)
							p.Y = d.Y;
						else
							p.X = d.X;
					}
					if (i == routePoints.Count - 2)
					{
						if (ri.Y == routePoints[routePoints.Count - 1].Y)
							p.Y = o.Y;
						else
							p.X = o.X;

						if (style == LinkStyle.Cascading)
							cascadeStartHorizontal = p.X != o.X;
					}

					points[routePoints.Count - i - 1] = p;
				}

				// unoptimized cascading link
				if (style == LinkStyle.Cascading && points.Count == 2)
				{
					Point p0 = points[0];
					Point p3 = points[points.Count - 1];
					Point p1 = p0;
					if (cascadeStartHorizontal)
						p1.X = p3.X;
					else
						p1.Y = p3.Y;

					points.Insert(1, p1);
				}

				if (style == LinkStyle.Polyline)
				{
					// eliminate redundant points
					for (i = 0; i < points.Count - 2; )
					{
						Point p0 = points[i];
						Point p2 = points[i + 2];
						if (this.Diagram.ItemIntersectedBy(p0, p2, originConnection.Node, destConnection.Node) == null)
						{
							// if options are set to make short circuit remove redundant point
							if (this.Diagram.RoutingOptions.SmartPolylineEnds)
							{
								// find if link is between threshold distanse
								if (i == 0)
								{
									double thresholdRadius = this.Diagram.RoutingOptions.NodeVicinitySize;
									double distance = 0;
									double _r = 0;
									IxvoTran.Geometry2D.Convert.DekartToPolar(p0, points[i + 1], ref _r, ref distance);
									if (thresholdRadius < distance)
									{
										// if distance is insufficient set the new point on distance
										// and find for intersections with other items
										Point pp = IxvoTran.Geometry2D.Convert.PolarToDekart(p0, _r, thresholdRadius);
										DiagramItem item = this.Diagram.ItemIntersectedBy(pp, p2, originConnection.Node, destConnection.Node);
										if (item == null)
											points[i + 1] = pp;
									}
									i++;
								}
								else if (i + 2 == points.Count - 1)
								{
									double thresholdRadius = this.Diagram.RoutingOptions.NodeVicinitySize;
									double distance = 0;
									double _r = 0;
									IxvoTran.Geometry2D.Convert.DekartToPolar(p2, points[i + 1], ref _r, ref distance);
									if (thresholdRadius < distance)
									{
										Point pp = IxvoTran.Geometry2D.Convert.PolarToDekart(p2, _r, thresholdRadius);
										DiagramItem item = this.Diagram.ItemIntersectedBy(p0, pp, originConnection.Node, destConnection.Node);
										if (item == null)
											points[i + 1] = pp;
									}
									i++;
								}
								else
								{
									points.RemoveAt(i + 1);
								}
							}
							else
							{
								points.RemoveAt(i + 1);
							}
						}
						else
							i++;
					}
				}

				// transform polyline to bezier polyline
				if (style == LinkStyle.Bezier)
				{
					List<Point> newControlPoints = new List<Point>();
					newControlPoints.Add(points[0]);

					for (i = 0; i < points.Count - 2; i++)
					{
						Point mid = points[i + 1];
						newControlPoints.Add(mid);
						newControlPoints.Add(mid);

						if (i != points.Count - 3)
						{
							Point end = points[i + 2];
							Point center = new Point((mid.X + end.X) / 2, (mid.Y + end.Y) / 2);
							newControlPoints.Add(center);
						}
						else
						{
							newControlPoints.Add(points[i + 2]);
						}
					}

					if (newControlPoints.Count == 1)
					{
						Point o0 = points[0];
						Point d4 = points[points.Count - 1];
						Point m = new Point((o0.X + d4.X) / 2, (o0.Y + d4.Y) / 2);
						newControlPoints = new List<Point>(4) { o0, m, m, d4 };
					}

					points.Clear();
					points = newControlPoints;
				}
			}
			else
			{
				// if path is null simply reset selected link
				int n = 2;

				if (style == LinkStyle.Cascading)
					n = 4;
				else if (style == LinkStyle.Bezier)
					n = 4;

				// No backup of adjustment settings at all! Adjustments are lost here.
				if (style == LinkStyle.Cascading)
					cascadeOrientation = Orientation.Auto;

				while (points.Count > n)
					points.RemoveAt(1);

				UpdatePoints(points[points.Count - 1]);
			}

			if (resultPoints != null)
				resultPoints.AddRange(points);
		}

		IxvoTran.Layout.RouteDescriptor Routable.CreateRouteDescriptor()
		{
			return CreateRouteDescriptor(originConnection, destinationConnection, false, null);
		}

		RouteDescriptor CreateRouteDescriptor(
			ConnectionPoint originConnection,
			ConnectionPoint destConnection, bool nowCreating, DiagramItemCollection obstacles)
		{
			double gridSize = Diagram.RoutingOptions.GridSize;

			Point o = points[0];
			Point d = points[points.Count - 1];

			// Calculate determining rectangle
			Rect r = originConnection.GetNodeRect(true);
			r = Utilities.UnionRects(r, destConnection.GetNodeRect(true));
			r = Utilities.UnionRects(r, Utilities.NormalizeRect(Utilities.FromLTRB(o.X, o.Y, d.X, d.Y)));

			// enlarge the determining rectangle if it is too small
			if (r.Width < gridSize * 4)
				r = Utilities.Inflate(r, gridSize * 4, 0);
			if (r.Height < gridSize * 4)
				r = Utilities.Inflate(r, 0, gridSize * 4);

			// increase the determining bounds to make routing around nodes possible
			r = Utilities.Inflate(r, r.Width, r.Height);

			// Snap bounds to grid size
			r = Utilities.FromLTRB(
				(double)Math.Floor(r.Left / gridSize) * gridSize,
				(double)Math.Floor(r.Top / gridSize) * gridSize,
				(double)Math.Floor(r.Right / gridSize) * gridSize + gridSize,
				(double)Math.Floor(r.Bottom / gridSize) * gridSize + gridSize
				);

			int oNearest = 0;
			int dNearest = 0;

			RouteGetEndPoints(ref o, ref d, ref oNearest, ref dNearest,
				originConnection, destConnection, nowCreating);

			PointI so = new PointI((int)((o.X - r.X) / gridSize), (int)((o.Y - r.Y) / gridSize));
			PointI sd = new PointI((int)((d.X - r.X) / gridSize), (int)((d.Y - r.Y) / gridSize));

			// prevent self-links
			if (so.X == sd.X && so.Y == sd.Y)
				return null;

			int xsize = (int)(r.Width / gridSize);
			int ysize = (int)(r.Height / gridSize);

			// Calculate occupation data
			RoutingGrid rg = Diagram.RoutingGrid;
			rg.Allocate(xsize, ysize, r, this, obstacles);

			IxvoTran.Layout.RouteHeuristics heuristics =
				(xsize * ysize > 300 * 300 &&
				Diagram.RoutingOptions.DontOptimizeLongRoutes) ?
				RoutingOptions.DistSquare : Diagram.RoutingOptions.RouteHeuristics;

			return new RouteDescriptor(rg, Diagram.RoutingOptions, r, so, oNearest, sd, dNearest, heuristics,
				originConnection, destConnection);
		}

		private void RouteGetEndPoints(
			ref Point startPoint, ref Point endPoint,
			ref int oNearest, ref int dNearest,
			ConnectionPoint originConnection, ConnectionPoint destConnection, bool nowCreating)
		{
			if (Diagram.RoutingOptions.Anchoring == Anchoring.Ignore)
			{
				double gridSize = Diagram.RoutingOptions.GridSize;
				Point[] oAnchors = new Point[4];
				Point o = startPoint;
				Rect oRect = originConnection.GetNodeRect(true);
				Utilities.GetProjections(startPoint, oRect, oAnchors);

				Point[] dAnchors = new Point[4];
				Point d = endPoint;
				Rect dRect = destConnection.GetNodeRect(true);
				Utilities.GetProjections(endPoint, dRect, dAnchors);

				// Check which anchors are nearest to the link start/end, and use them for routing
				int loopMax = oAnchors.Length;
				if (Diagram.RoutingOptions.StartOrientation == Orientation.Horizontal)
				{
					oNearest = 2;
				}
				else if (Diagram.RoutingOptions.StartOrientation == Orientation.Vertical)
				{
					loopMax = 2;
				}
				for (int i = oNearest + 1; i < loopMax; i++)
				{
					if (Math.Abs(oAnchors[i].X - o.X) + Math.Abs(oAnchors[i].Y - o.Y) <
						Math.Abs(oAnchors[oNearest].X - o.X) + Math.Abs(oAnchors[oNearest].Y - o.Y))
						oNearest = i;
				}

				loopMax = dAnchors.Length;
				if (Diagram.RoutingOptions.EndOrientation == Orientation.Horizontal)
				{
					dNearest = 2;
				}
				else if (Diagram.RoutingOptions.EndOrientation == Orientation.Vertical)
				{
					loopMax = 2;
				}
				for (int i = dNearest + 1; i < loopMax; i++)
				{
					if (Math.Abs(dAnchors[i].X - d.X) + Math.Abs(dAnchors[i].Y - d.Y) <
						Math.Abs(dAnchors[dNearest].X - d.X) + Math.Abs(dAnchors[dNearest].Y - d.Y))
						dNearest = i;
				}

				startPoint = oAnchors[oNearest];
				endPoint = dAnchors[dNearest];

				// Push nearest anchors out of nodes so that routing 
				// can be done from outside of intersecting nodes
				double[,] directions = new double[,] { { 0, -1 }, { 0, 1 }, { 1, 0 }, { -1, 0 } };
				startPoint.X += directions[oNearest, 0] * gridSize;
				startPoint.Y += directions[oNearest, 1] * gridSize;

				endPoint.X += directions[dNearest, 0] * gridSize;
				endPoint.Y += directions[dNearest, 1] * gridSize;
			}
			else
			{
				oNearest = -1;
				dNearest = -1;

				if (nowCreating || Diagram.RoutingOptions.Anchoring == Anchoring.Reassign)
				{
					// Make sure when creating the link that the end points are
					// calculated correctly
					PutEndPointsAtNodeBorders(Action.Create, true, originConnection, destinationConnection);
					startPoint = points[0];
					endPoint = points[points.Count - 1];
				}
			}
		}

		internal void AdjustEnds(AnchorPosition orgnAnchor, AnchorPosition destAnchor)
		{
			points[0] = originConnection.GetAnchoredPoint(orgnAnchor, false);
			points[points.Count - 1] = destinationConnection.GetAnchoredPoint(destAnchor, false);
			originConnection.SaveEndRelative();
			destinationConnection.SaveEndRelative();
			UpdateArrowShapes();
		}

		public Orientation CascadeOrientation
		{
            get { return cascadeOrientation; }
			set
			{
				if (cascadeOrientation == value) return;

				cascadeOrientation = value;
				if (style == LinkStyle.Cascading)
					ArrangePoints(Anchoring.Keep, true);
			}
		}

		internal void UpdateIntersections()
		{
			if (OriginAnchor > -1 && DestinationAnchor > -1)
				return;

			if (OriginAnchor == -1)
				points[0] = originConnection.GetInitialPoint();
			if (DestinationAnchor == -1)
				points[points.Count - 1] = destinationConnection.GetInitialPoint();

			if (!originConnection.NodesIntersect(destinationConnection))
			{
				if (style == LinkStyle.Cascading)
					UpdateEndPtsPrp();

				if (OriginAnchor == -1)
					points[0] = originConnection.GetIntersection(StartPoint, points[1]);
				if (DestinationAnchor == -1)
					points[points.Count - 1] = destinationConnection.GetIntersection(EndPoint, points[points.Count - 2]);
			}

			if (style == LinkStyle.Cascading)
				UpdateEndPtsPrp();
		}

		#endregion

		#region Item Add/Remove

		public int OriginRow
		{
			get
			{
				return originConnection.AnchorPointDetails.RowIndex;
			}
			set
			{
				originConnection.AnchorPointDetails.SetRow(Origin, value);
				PutEndPointsAtNodeBorders();
			}
		}

		public int DestinationRow
		{
			get
			{
				return destinationConnection.AnchorPointDetails.RowIndex;
			}
			set
			{
				destinationConnection.AnchorPointDetails.SetRow(Destination, value);
				PutEndPointsAtNodeBorders();
			}
		}

		public int OriginIndex
		{
			get
			{
				return (originConnection != null) && originConnection.Node.HasItems ?
					originConnection.Row : OriginAnchor;
			}
			set
			{
				if (originConnection is TableConnectionPoint)
				{
					ConnectionPoint old = originConnection;
					TableNode node = (TableNode)Origin;
					originConnection = node.CreateConnectionPoint(this, false, value);
					points[0] = originConnection.GetInitialPoint();

					if (!originConnection.NodesIntersect(destinationConnection))
					{
						points[0] = originConnection.GetIntersection(points[0], points[points.Count - 1]);
					}

					int nearestAnchor = -1;
					points[0] = originConnection.Node.GetAnchor(points[0], this, false, ref nearestAnchor);
					SetOrgnAnchor(nearestAnchor);

					if (dynamic)
						UpdatePosFromOrgAndDest();

					RectFromPoints();
					if (!Standalone)
					{
						old.RemoveLinkFromNode();
						originConnection.AddLinkToNode();
					}
					originConnection.SaveEndRelative();
					DoRoute();
					UpdateFromPoints();
					if (Parent != null)
						Diagram.Invalidate();
				}
				else if (originConnection != null && originConnection.Node.HasItems)
					originConnection.Row = value;
				else
					OriginAnchor = value;
			}
		}

		public int DestinationIndex
		{
			get
			{
				return (destinationConnection != null) && destinationConnection.Node.HasItems ?
					destinationConnection.Row : DestinationAnchor;
			}
			set
			{
				if (destinationConnection is TableConnectionPoint)
				{
					ConnectionPoint old = destinationConnection;
					TableNode node = (TableNode)Destination;
					destinationConnection = node.CreateConnectionPoint(this, true, value);
					points[points.Count - 1] = destinationConnection.GetInitialPoint();

					if (!originConnection.NodesIntersect(destinationConnection))
					{
						points[points.Count - 1] = destinationConnection.GetIntersection(
							points[points.Count - 1], points[0]);
					}

					int nearestAnchor = -1;
					points[points.Count - 1] = destinationConnection.Node.GetAnchor(
						points[points.Count - 1], this, true, ref nearestAnchor);
					SetDestAnchor(nearestAnchor);

					if (dynamic)
						UpdatePosFromOrgAndDest();

					RectFromPoints();
					if (!Standalone)
					{
						old.RemoveLinkFromNode();
						destinationConnection.AddLinkToNode();
					}
					destinationConnection.SaveEndRelative();
					DoRoute();
					UpdateFromPoints();
					if (Parent != null)
						Diagram.Invalidate();
				}
				else if (destinationConnection != null && destinationConnection.Node.HasItems)
					destinationConnection.Row = value;
				else
					DestinationAnchor = value;
			}
		}

		#endregion

		public bool IsConnected
		{
			get
			{
				if (Origin == null || Origin is DummyNode)
					return false;

				if (Destination == null || Destination is DummyNode)
					return false;

				return true;
			}
		}

		#region Overrides

		internal override void RaiseClicked(Point mousePosition, MouseButton mouseButton)
		{
			Diagram.OnLinkClicked(new LinkEventArgs(this, mousePosition, mouseButton));
		}

		internal double DistanceToPoint(Point pt)
		{
			int x = 0;
			return DistanceToPoint(pt, ref x);
		}

		internal double DistanceToPoint(Point pt, ref int segmNum)
		{
			if (style == LinkStyle.Bezier)
				return Utilities.DistToBezier(pt, points, points.Count);
			else
				return Utilities.DistToPolyline(pt, points, points.Count, ref segmNum);
		}

		/// <summary>
		/// Determines if a link intersects a diagram node.
		/// </summary>
		/// <param name="node">Node to test insersection with.</param>
		/// <returns>True if the link and the node intersect; otherwise false.</returns>
		public bool Intersects(DiagramNode node)
		{
			PointCollection points1 = node.GetOutlinePoly();

			Point intersection = new Point();
			for (int i = 0; i < points.Count - 1; i++)
			{
				Point start = points[i];
				Point end = points[i + 1];
				for (int j = 0; j < points1.Count; j++)
				{
					Point start1 = points1[j];
					Point end1 = points1[(j + 1) % points1.Count];
					if (Utilities.SegmentIntersect(start, end, start1, end1, ref intersection))
						return true;
				}
			}
			return false;
		}

		#endregion

		#region Select

		internal override bool Intersects(Rect rect)
		{
			Rect bounds = GetBounds();

			if (!Utilities.IntersectsWith(bounds, rect))
				return false;

			if (Utilities.Contains(rect, bounds))
				return true;

			// Fast reject
			foreach (Point pt in ControlPoints)
				if (rect.Contains(pt))
					return true;

			Point[] rectOutline = new Point[] {
				new Point(rect.Left, rect.Top),
				new Point(rect.Right, rect.Top),
				new Point(rect.Right, rect.Bottom),
				new Point(rect.Left, rect.Bottom)
			};

			int i = 0, count = ControlPoints.Count - 1;

			for (; i < count; i++)
			{
				for (int j = 0; j < 4; j++)
				{
					Point opt1 = ControlPoints[i];
					Point opt2 = ControlPoints[i + 1];
					Point rectPt1 = rectOutline[j];
					Point rectPt2 = rectOutline[(j + 1) % 4];

					if (Utilities.Intersect(opt1, opt2, rectPt1, rectPt2))
						return true;
				}
			}
			return false;
		}

		#endregion

		internal void RectFromPoints()
		{
			bounds.X = Math.Min(points[0].X, points[points.Count - 1].X);
			bounds.Width = Math.Abs(points[0].X - points[points.Count - 1].X);
			bounds.Y = Math.Min(points[0].Y, points[points.Count - 1].Y);
			bounds.Height = Math.Abs(points[0].Y - points[points.Count - 1].Y);
		}

		internal DiagramNode NewDest
		{
			get
			{
				if (targetConnection != null)
					return targetConnection.Node;
				else
					return Diagram == null ? null : Diagram.Dummy;
			}
		}

		private void UpdateTargetConnection(Point currentPoint, bool incoming)
		{
			DiagramNode diagramNode = Diagram.GetNodeAt(currentPoint, true, true);

			if (diagramNode == null && Diagram.AutoSnapLinks)
			{
				diagramNode = Diagram.GetNearestNode(
					currentPoint,
					Diagram.AutoSnapDistance,
					incoming ? Origin : Destination);
			}

			if (diagramNode == null && Diagram.AllowUnconnectedLinks)
				diagramNode = Diagram.Dummy;

			if (diagramNode != null)
			{
				bool nf = (targetConnection == null) ||
					(targetConnection != null) && targetConnection.LinkChanges(diagramNode, currentPoint, false);

				if (nf)
					targetConnection = diagramNode.CreateConnectionPoint(this, currentPoint, incoming);

				if (targetConnection != null)
					targetConnection.ChooseBestAnchorPoint(currentPoint);
			}
			else
			{
				if (targetConnection != null)
				{
					Point p = Utilities.ToRoot(Diagram.DocumentPlane, currentPoint);
					bool op = VisualTreeHelper.FindElementsInHostCoordinates(p, targetConnection.Node).GetEnumerator().MoveNext();

					if (op) return;
				}

				targetConnection = null;
			}
		}

		private void InitIntermediateShapes()
		{
			if (intermediateOutlines.Count != 0)
			{
				foreach(System.Windows.Shapes.Path s in intermediateOutlines) 
					canvas.Children.Remove(s);
				intermediateOutlines.Clear();
			}

			int segments = SegmentCount;
			for (int i = 0; i < segments; i++)
			{
				System.Windows.Shapes.Path s = CreateShapePath();
				s.SetBinding(System.Windows.Shapes.Shape.FillProperty, shapeFillBinding);
				
				intermediateOutlines.Add(s);
				canvas.Children.Add(s);
			}
		}

		internal void Expand(DiagramNode startNode, bool reverse, bool recursive)
		{
			if (!Visible)
			{
				Visible = true;
				if (reverse)
				{
					if (Origin != startNode)
						Origin.Expand(startNode, true, recursive);
				}
				else
				{
					if (Destination != startNode)
						Destination.Expand(startNode, false, recursive);
				}
			}
		}

		internal void Collapse(DiagramNode startNode, bool reverse)
		{
			if (Visible)
			{
				Visible = false;
				if (reverse)
				{
					if (Origin != startNode)
						Origin.Collapse(startNode, true);
				}
				else
				{
					if (Destination != startNode)
						Destination.Collapse(startNode, false);
				}
			}
		}
	}
}
