/*
 * Holds the state of one hit test: a probe point that is shifted as callers descend into nested
 * items, a clip rectangle that only narrows, and the element and glyph that were hit. Offsets and
 * clips are kept on stacks, so every PushOffset and PushClip needs its own PopOffset and PopClip,
 * in reverse order.
 */
using System.Drawing;
using System.Collections.Generic;
using System.ComponentModel;
using IxvoTran.Reporting;

sealed class HitTestContext
{
	private float xPos;
	private float yPos;
	
	private IReportView transformService;
	
	private Stack<SizeF> stateStack;
	
	private IComponent hitElement;
	private object hitGlyph;
	
	private RectangleF clip;
	private Stack<RectangleF> clipStack;
	
	public HitTestContext(float x, float y, IReportView service)
	{
		this.xPos = x;
		this.yPos = y;
		this.transformService = service;
		this.stateStack = new Stack<SizeF>();
		this.hitElement = null;
		this.hitGlyph = null;
		this.clip = RectangleF.Empty;
		this.clipStack = new Stack<RectangleF>();
	}
	
	public void PushOffset(float dx, float dy)
	{
		xPos += dx;
		yPos += dy;
		
		// PopOffset subtracts this stored delta. For example, point (50,30) pushed by (-10,-5)
		// reads (40,25) and returns to (50,30) on pop.
		stateStack.Push(new SizeF(dx, dy));
	}
	
	public void PopOffset()
	{
		SizeF size = stateStack.Pop();
		
		xPos -= size.Width;
		yPos -= size.Height;
	}
	
	/// <summary>
	/// An empty clip stack means unclipped, so the first push takes r as is; later pushes only
	/// narrow it by intersection.
	/// </summary>
	public void PushClip(RectangleF r)
	{
		RectangleF newClip = (clipStack.Count == 0)
			? r : RectangleF.Intersect(r, clip);
		
		// The previous clip is saved, including Empty at the outermost level, so PopClip restores
		// it exactly.
		clipStack.Push(clip);
		clip = newClip;
	}
	
	public void PopClip()
	{
		clip = clipStack.Pop();
	}
	
	public Location TransformPoint(Point pt)
	{
		return transformService.DeviceToReport(pt);
	}
	
	public float TransformLength(float value)
	{
		return transformService.DeviceToReport(value);
	}
	
	public float X
	{
		get { return xPos; }
	}
	
	public float Y
	{
		get { return yPos; }
	}
	
	public IComponent HitElement
	{
		get { return hitElement; }
		set { hitElement = value; }
	}
	
	public object HitGlyph
	{
		get { return hitGlyph; }
		set { hitGlyph = value; }
	}

	public RectangleF Clip
	{
		get { return clip; }
	}

}
