/*
 * Holds an editable copy of a diagram shape's geometry: outline segments, stroke decorations,
 * filled decorations that each carry their own outline, and anchor points. The constructor
 * converts a Shape's element templates into editable elements, and ToShape converts them back into
 * templates. The hit-test methods map a point and a selected element to an edit or drag tool by
 * searching anchors, outline, decorations and filled decorations in turn. RemoveElement closes the
 * gap left by a removed outline segment by joining its neighbours at the removed segment's center.
 * CountElements and GetVisualAt expose all parts as one flat indexed sequence.
 */
using IxvoTran.Diagramming.Wpf;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;


/// <summary>
/// Each of the four lists stays null until the constructor or an Add method creates it, so most
/// readers test for null first.
/// </summary>
class ShapeGeometry
{
	public ShapeGeometry() { }

	public ShapeGeometry(Shape s)
	{
		if (s.Outline != null)
			Outline = BuildShapeInfo(s.Outline);

		if (s.Decorations != null)
			Decorations = BuildShapeInfo(s.Decorations);

		if (s.ShapeDecorations != null)
		{
			FilledDecorations = new List<ShapeElement>();
			foreach (ShapeDecoration shapeDec in s.ShapeDecorations)
			{
				// Each filled decoration becomes one ShapeElement wrapping its converted elements;
				// the fill color is copied only from a SolidColorBrush, and other brush types
				// leave FillColor as ShapeElement sets it.
				var fd = new ShapeElement(BuildShapeInfo(shapeDec.Elements));
				SolidColorBrush scb = shapeDec.Brush as SolidColorBrush;
				if (scb != null)
					fd.FillColor = scb.Color;
				FilledDecorations.Add(fd);
			}
		}
		if (s.AnchorPattern != null)
		{
			AnchorPoints = new List<AnchorElement>();
			foreach (AnchorPoint anchor in s.AnchorPattern.Points)
			{
				// Every imported anchor is created as AnchorKind.Input with 20 as its third
				// argument, whatever the source point's own flags are.
				var ap = new AnchorElement(anchor.X, anchor.Y, 20, AnchorKind.Input);
				AnchorPoints.Add(ap);
			}
		}
	}

	public List<OutlineVertex> Outline { get; set; }
	public List<OutlineVertex> Decorations { get; set; }
	public List<ShapeElement> FilledDecorations { get; set; }
	public List<AnchorElement> AnchorPoints { get; set; }

	private List<OutlineVertex> BuildShapeInfo(ElementTemplate[] et)
	{
		var shapeInfo = new List<OutlineVertex>();

		foreach (ElementTemplate elem in et)
			shapeInfo.Add(ConvertElement(elem));

		return shapeInfo;
	}

	/// <summary>
	/// Tries each supported template type in turn and wraps it in the matching editable element;
	/// any other template type yields null, which BuildShapeInfo adds to the list as is.
	/// </summary>
	private OutlineVertex ConvertElement(ElementTemplate et)
	{
		LineTemplate lt = et as LineTemplate;
		if (lt != null)
			return new LineShape(lt);
		BezierTemplate bt = et as BezierTemplate;
		if (bt != null)
			return new BezierShape(bt);
		ArcTemplate at = et as ArcTemplate;
		if (at != null)
			return new ArcShape(at);
		RoundRectangleTemplate rt = et as RoundRectangleTemplate;
		if (rt != null)
			return new RoundedRectangleShape(rt);

		return null;
	}

	/// <summary>
	/// Rebuilds a Shape from the current lists, passing null for the third template array and the
	/// nonzero fill rule; a null list becomes a null array through BuildElements and
	/// BuildDecorations.
	/// </summary>
	public Shape ToShape(string name)
	{
		Shape shape = new Shape(BuildElements(Outline), BuildElements(Decorations), (ElementTemplate[])null, FillRule.Nonzero, name,
								BuildDecorations(FilledDecorations));
		if (AnchorPoints != null)
		{
			AnchorPattern ap = shape.AnchorPattern = new AnchorPattern();

			foreach (AnchorElement api in AnchorPoints)
			{
				Point p = api.Center;
				// The AnchorKind is turned back into the two boolean flags: Input gives (true,
				// false), Output gives (false, true) and InputOutput gives (true, true).
				if (api.AnchorType == AnchorKind.Input)
					ap.Points.Add(new AnchorPoint(p.X, p.Y, true, false));
				if (api.AnchorType == AnchorKind.Output)
					ap.Points.Add(new AnchorPoint(p.X, p.Y, false, true));
				if (api.AnchorType == AnchorKind.InputOutput)
					ap.Points.Add(new AnchorPoint(p.X, p.Y, true, true));
			}
		}
		return shape;
	}

	private ElementTemplate[] BuildElements(List<OutlineVertex> eib)
	{
		if (eib == null)
			return null;

		var elements = new List<ElementTemplate>();
		foreach (OutlineVertex elem in eib)
			elements.Add(elem.CreateTemplate());

		return elements.ToArray();
	}

	private ShapeDecoration[] BuildDecorations(List<ShapeElement> fdi)
	{
		if (fdi == null)
			return null;

		var shapeDecs = new List<ShapeDecoration>();
		foreach (var sd in fdi)
		{
			// The fill brush is rebuilt from FillColor, and the pen comes from the ShapeElement
			// itself.
			var shapeDec = new ShapeDecoration(BuildElements(sd.Outline), null, FillRule.Nonzero, null);
			shapeDec.Brush = new SolidColorBrush(sd.FillColor);
			shapeDec.Pen = sd.GetPen();

			shapeDecs.Add(shapeDec);
		}

		return shapeDecs.ToArray();
	}

	/// <summary>
	/// Each filled decoration counts once for itself plus once per outline element; for example 2
	/// anchors, 4 outline, 1 decoration and one filled decoration with 3 outline elements give
	/// 2+4+1+1+3 = 11.
	/// </summary>
	public int CountElements()
	{
		int count = 0;

		if (Outline != null)
			count += Outline.Count;

		if (Decorations != null)
			count += Decorations.Count;

		if (FilledDecorations != null)
			foreach (ShapeElement fd in FilledDecorations)
				count += 1 + fd.Outline.Count;

		if (AnchorPoints != null)
			foreach (AnchorElement api in AnchorPoints)
				count++;

		return count;
	}

	/// <summary>
	/// Walks the same flat sequence CountElements counts, in the order anchors, outline,
	/// decorations, then each filled decoration followed by its outline; with the counts above,
	/// index 7 gives 7-2-4-1 = 0, the filled decoration itself, and index 8 its first outline
	/// element.
	/// </summary>
	public Visual GetVisualAt(int elemNo)
	{
		int count = AnchorPoints != null ? AnchorPoints.Count : 0;
		if (elemNo < count)
			return AnchorPoints[elemNo];
		elemNo -= count;

		count = Outline != null ? Outline.Count : 0;
		if (elemNo < count)
			return Outline[elemNo];
		elemNo -= count;

		count = Decorations != null ? Decorations.Count : 0;
		if (elemNo < count)
			return Decorations[elemNo];
		elemNo -= count;

		if (FilledDecorations != null)
			foreach (ShapeElement fd in FilledDecorations)
			{
				if (elemNo == 0)
					return fd;
				elemNo--;

				if (elemNo < fd.Outline.Count)
					return fd.Outline[elemNo];
				elemNo -= fd.Outline.Count;
			}

		return null;
	}

	/// <summary>
	/// When elem is a rounded rectangle and the point lies within 5 of the outline or of a filled
	/// decoration's outline, a ShapeCreateEdit is returned; otherwise the lists are searched for a
	/// start handle or a nearby segment, and ElementAddEdit is the fallback.
	/// </summary>
	public HandleEdit HitTestElement(Point pt, OutlineVertex elem)
	{
		if (elem is RoundedRectangleShape)
		{
			if (FindNearestElement(pt, 5, Outline) != null)
				return new ShapeCreateEdit(elem, pt, this);
			else if (FilledDecorations != null)
				foreach (ShapeElement decInfo in FilledDecorations)
					if (FindNearestElement(pt, 5, decInfo.Outline) != null)
						return new ShapeCreateEdit(elem, pt, (ShapeGeometry)null) { TargetShape = decInfo };
		}

		HandleEdit hti = HitTestElement(Outline, pt, elem);
		if (hti != null)
		{
			return hti;
		}
		else if (FilledDecorations != null)
			foreach (ShapeElement decInfo in FilledDecorations)
			{
				hti = HitTestElement(decInfo.Outline, pt, elem);
				if (hti != null)
					return hti;
			}

		return new ElementAddEdit(elem, pt, this);
	}

	public HandleEdit HitTestDecoration(Point pt, DecorationPart api)
	{
		if (FindNearestElement(pt, 5, Outline) != null)
			return new ShapeCreateEdit(api, pt, this);
		else if (FilledDecorations != null)
			foreach (ShapeElement decInfo in FilledDecorations)
				if (FindNearestElement(pt, 5, decInfo.Outline) != null)
					return new ShapeCreateEdit(api, pt, decInfo);

		return new PartHit(api, pt);
	}

	private HandleEdit HitTestElement(List<OutlineVertex> list, Point pt, OutlineVertex elem)
	{
		int count = list != null ? list.Count : 0;
		for (int i = 0; i < count; i++)
		{
			var info = list[i];
			// A start handle within 7 of the point gives a HandleAddEdit at that segment's start
			// point and index; this check runs over the whole list before the nearest-segment
			// test.
			int param = info.HitTestHandle(pt, 7);

			if (param == info.GetStartHandle())
				return new HandleAddEdit(elem, info.GetStartPoint(), i, list);
		}

		OutlineVertex hi = FindNearestElement(pt, 5, list);
		if (hi != null)
			return new HandleMoveEdit(elem, pt, hi, list.IndexOf(hi), list);

		return null;
	}

	/// <summary>
	/// Anchors are tested first, then a ShapeElement's own handles, where result 0 gives a move
	/// tool and 1 a scale tool; an OutlineVertex is then searched for in the outline, the
	/// decorations and each filled decoration's outline.
	/// </summary>
	public HandleDragTool HitTestHandle(Point pt, InteractiveElement hit)
	{
		OutlineVertex elem;

		if (hit == null)
			return null;
		else
		{
			InteractiveElement ae = hit;

			if (AnchorPoints != null)
				if (ae is AnchorElement && AnchorPoints.IndexOf((hit as AnchorElement)) > -1)
				{
					int param = ae.HitTestHandle(pt, 4);
					if (param != -1)
						return new HandleDragTool(ae, param, null);
				}

			ShapeElement decInfo = hit as ShapeElement;
			if (decInfo != null)
			{
				int res = decInfo.HitTestHandle(pt, 4);
				if (res == 0)
					return new MoveShapeTool(decInfo, res);
				else if (res == 1)
					return new ScaleShapeTool(decInfo, res);
			}

			elem = (hit as OutlineVertex);
			if (elem == null)
				return null;
		}

		if (Outline != null)
		{
			HandleDragTool hti = HitTestElement(Outline, pt, elem, null);
			if (hti != null)
				return hti;
		}

		if (Decorations != null)
			if (Decorations.IndexOf(elem) > -1)
			{
				int param = elem.HitTestHandle(pt, 4);
				if (param != -1)
					return new HandleDragTool(elem, param, null);
			}

		if (FilledDecorations != null)
			foreach (ShapeElement dec in FilledDecorations)
			{
				HandleDragTool hti = HitTestElement(dec.Outline, pt, elem, dec);
				if (hti != null)
					return hti;
			}

		return null;
	}

	private HandleDragTool HitTestElement(List<OutlineVertex> list, Point pt, OutlineVertex elem, ShapeElement decInfo)
	{
		int count = list != null ? list.Count : 0;
		int index = list.IndexOf(elem);
		if (index > -1)
		{
			int param = elem.HitTestHandle(pt, 4);

			// A start or end handle of a segment in a list of two or more is shared with its
			// neighbour, so both are dragged together; the previous index wraps from 0 to count-1
			// and the next one wraps through modulo, so the outline stays closed.
			if (count > 1 && param == elem.GetStartHandle())
			{
				OutlineVertex prev = list[index - 1 < 0 ? count - 1 : index - 1];
				return new SinglePointDragTool(elem, param, prev, prev.GetHandleCount(), decInfo);
			}
			else if (count > 1 && param == elem.GetHandleCount())
			{
				OutlineVertex next = list[(index + 1) % count];
				return new SinglePointDragTool(elem, param, next, next.GetStartHandle(), decInfo);
			}
			else if (param != -1)
				return new HandleDragTool(elem, param, decInfo);
		}
		return null;
	}

	public void AddDecoration(OutlineVertex eib)
	{
		if (Decorations == null)
			Decorations = new List<OutlineVertex>();

		Decorations.Add(eib);
	}

	public void AddAnchorPoint(InteractiveElement anchor)
	{
		if (AnchorPoints == null)
			AnchorPoints = new List<AnchorElement>();

		AnchorPoints.Add(anchor as AnchorElement);
	}

	public InteractiveElement HitTestInteractive(Point pt, double hitDist)
	{
		return FindNearestInteractive(pt, hitDist, GetElementList());
	}

	/// <summary>
	/// Only a strict minimum below hitDist counts; on equal distances the earlier element in the
	/// list wins.
	/// </summary>
	public OutlineVertex FindNearestElement(Point pt, double hitDist, IEnumerable<OutlineVertex> list)
	{
		if (list == null)
			return null;

		OutlineVertex closest = null;
		double minDist = double.MaxValue;

		foreach (OutlineVertex eib in list)
		{
			double dist = eib.DistanceTo(pt);
			if (dist < minDist)
			{
				minDist = dist;
				closest = eib;
			}
		}

		return minDist < hitDist ? closest : null;
	}

	public InteractiveElement FindNearestInteractive(Point pt,
		double hitDist, IEnumerable<InteractiveElement> list)
	{
		if (list == null)
			return null;

		InteractiveElement closest = null;
		InteractiveElement anchorClosest = null;

		double minDist = double.MaxValue;
		double minAnchorDist = double.MaxValue;

		// The anchor pass runs separately so an anchor within 5 is returned even when another
		// element is closer; for example, an anchor at distance 4 beats a segment at distance 1,
		// and this fixed 5 applies whatever hitDist is.
		foreach (InteractiveElement candidate in list)
			if (candidate is AnchorElement)
			{
				double dist = candidate.DistanceTo(pt);
				if (dist < minAnchorDist)
				{
					minAnchorDist = dist;
					anchorClosest = candidate;
				}
			}

		foreach (InteractiveElement candidate in list)
		{
			double dist = candidate.DistanceTo(pt);
			if (dist < minDist)
			{
				minDist = dist;
				closest = candidate;
			}
		}

		if (minAnchorDist <= 5)
			return anchorClosest;
		else
			return minDist < hitDist ? closest : null;
	}

	/// <summary>
	/// Yields outline, decorations, anchors and then each filled decoration followed by its
	/// outline, an order that differs from GetVisualAt and decides ties in FindNearestInteractive.
	/// </summary>
	private IEnumerable<InteractiveElement> GetElementList()
	{
		if (Outline != null)
			foreach (OutlineVertex eib in Outline)
				yield return eib;

		if (Decorations != null)
			foreach (OutlineVertex eib in Decorations)
				yield return eib;

		if (AnchorPoints != null)
			foreach (InteractiveElement anchor in AnchorPoints)
				yield return anchor;

		if (FilledDecorations != null)
			foreach (ShapeElement fd in FilledDecorations)
			{
				yield return fd;

				foreach (OutlineVertex eib in fd.Outline)
					yield return eib;
			}
	}

	public void AddOutline(OutlineVertex eib)
	{
		if (Outline == null)
			Outline = new List<OutlineVertex>();

		Outline.Add(eib);
	}

	/// <summary>
	/// Returns an empty RemoveResult for a removed filled decoration or anchor, one with the list,
	/// index and both neighbours' previous geometry for a polygon segment, Type 2 for a decoration,
	/// and null when nothing was removed.
	/// </summary>
	public RemoveResult RemoveElement(InteractiveElement elem)
	{
		ShapeElement decInfo = elem as ShapeElement;
		if (decInfo != null)
		{
			FilledDecorations.Remove(decInfo);
			return new RemoveResult();
		}

		if (AnchorPoints != null && elem is AnchorElement)
			if (AnchorPoints.Remove(elem as AnchorElement))
				return new RemoveResult();

		OutlineVertex einfo = elem as OutlineVertex;
		if (einfo == null)
			return null;

		if (Outline != null)
		{
			object prevState, nextState;
			int index;

			if ((index = DeletePolyElement(Outline, einfo, out prevState, out nextState)) != -1)
				return new RemoveResult()
				{
					Target = Outline,
					Index = index,
					PrevState = prevState,
					NextState = nextState
				};
		}

		if (Decorations != null)
		{
			if (Decorations.Remove(einfo))
				return new RemoveResult() { Type = 2 };

		}

		if (FilledDecorations != null)
			foreach (ShapeElement fd in FilledDecorations)
			{
				object prevState, nextState;
				int index;

				if ((index = DeletePolyElement(fd.Outline, einfo, out prevState, out nextState)) != -1)
				{
					fd.InvalidateVisual();
					return new RemoveResult()
					{
						Target = fd.Outline,
						Index = index,
						PrevState = prevState,
						NextState = nextState
					};
				}
			}
		return null;
	}

	/// <summary>
	/// Refuses lists with fewer than 3 segments, so a closed outline keeps at least two. The
	/// segment before the removed one (held in nextElem) gets its end moved to the removed
	/// segment's center, and the segment after it (held in prevElem) gets its start moved there.
	/// For 4 segments and index 0, next is 1 and prev is 3, so segment 3's end and segment 1's
	/// start meet at segment 0's center.
	/// </summary>
	private int DeletePolyElement(List<OutlineVertex> list, OutlineVertex eib, out object pState, out object nState)
	{
		if (list.Count < 3)
		{
			pState = null;
			nState = null;
			return -1;
		}

		int remIndex = list.IndexOf(eib);
		if (remIndex > -1)
		{
			int count = list.Count;
			int next = (remIndex + 1) % count;
			int prev = remIndex > 0 ? remIndex - 1 : count - 1;
			// Neighbour indices are taken before Remove so they still point at the right segments;
			// their geometry is copied into pState and nState before any change, preserving the
			// earlier state.
			OutlineVertex prevElem = list[next];
			OutlineVertex nextElem = list[prev];
			pState = nextElem.CopyGeometry();
			nState = prevElem.CopyGeometry();
			Point newEnd = eib.GetCenter();
			list.Remove(eib);
			nextElem.SetEndpoints(nextElem.GetStartPoint(), newEnd);
			nextElem.InvalidateVisual();
			prevElem.SetEndpoints(newEnd, prevElem.GetEndPoint());
			prevElem.InvalidateVisual();
			return remIndex;
		}
		else
		{
			pState = null;
			nState = null;
			return -1;
		}
	}

	public void AddFilledDecoration(ShapeElement dec)
	{
		if (FilledDecorations == null)
			FilledDecorations = new List<ShapeElement>();

		FilledDecorations.Add(dec);
	}
}
