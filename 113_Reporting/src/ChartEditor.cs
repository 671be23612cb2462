/*
 * Provides chart and report-designer pieces: a border component that paints a brush-filled
 * background under its border, a bar series that reads X axis labels straight from its label list,
 * and designers for report items. RectangleDesigner removes one designer verb, adds a read-only
 * DataSource property, and draws a rotated selection outline followed by the item's order number.
 * Its DataSource is worked out from the parent component's Groups and GroupsSubSource properties
 * whenever it is read.
 */
using System;
using System.Collections.Generic;
using IxvoTran.Charting.Components;
using IxvoTran.Charting;
using System.Collections;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.ComponentModel;

using DrawContext = IxvoTran.Reporting.DrawContext;

internal class BackgroundBorderComponent : BorderComponent
{
  private IxvoTran.Drawing.Brush background;

  public override void Draw(RenderContext context)
  {
	// The fill rectangle sits at the component's local origin with its actual size, and it is
	// filled before base.Draw so that the border paints over the background.
	RectangleF r = new RectangleF(0, 0, (float)ActualWidth, (float)ActualHeight);

	// The GDI brush is built for this rectangle and disposed as soon as the fill is done.
	using (System.Drawing.Brush b = Background.CreateGdiBrush(r))
	  context.Graphics.FillRectangle(b, r);

	base.Draw(context);
  }

  public IxvoTran.Drawing.Brush Background
  {
	get { return background; }
	set { background = value; }
  }
}

/// <summary>
/// Bar series that returns its X axis labels from GetLabel.
/// </summary>
internal class LabeledBarSeries : BarSeries
{
  public LabeledBarSeries(IList<double> values, IList<string> axisLabels, IList<string> barLabels)
	: base(values, axisLabels, barLabels)
  { }

  public LabeledBarSeries(IList<double> values, IList<string> axisLabels, IList<string> barLabels, IList<string> barGroups)
	: base(values, axisLabels, barLabels, barGroups)
  { }
  public override string GetLabel(int index, LabelKinds kind)
  {
	if (kind == LabelKinds.XAxisLabel)
	{
	  // A missing label list or an index past its end gives null rather than an exception; every
	  // other label kind is handled by the base class.
	  if (XAxisLabels == null || index >= XAxisLabels.Count)
		return null;
	  return XAxisLabels[index];
	}

	return base.GetLabel(index, kind);
  }
}

internal class PlainDesigner : DesignerBase
{
  public override void Initialize(System.ComponentModel.IComponent component)
  {
	base.Initialize(component);
  }
}

internal class RectangleDesigner : ReportItemAdorner
{
  static Pen penSelector;

  static RectangleDesigner()
  {
	penSelector = new Pen(Color.SteelBlue, 0);
  }

  public RectangleDesigner()
  {
  }

  public override void Initialize(System.ComponentModel.IComponent component)
  {
	base.Initialize(component);

	foreach (System.ComponentModel.Design.DesignerVerb verb in this.Verbs)
	{
	  if (verb.CommandID == DesignerCommands.CommandZero)
	  {
		Verbs.Remove(verb);
		// Leaving the loop right after Remove stops the foreach from going on over a collection
		// that has just changed.
		break;
	  }
	}
  }

  protected override void PreFilterProperties(IDictionary properties)
  {
	base.PreFilterProperties(properties);

	// Adds a DataSource entry to the property set for this designer type, so designer tools can
	// see it; its value comes from the DataSource getter below.
	properties["DataSource"] = TypeDescriptor.CreateProperty(
	  GetType(),
	  "DataSource",
	  typeof(object),
	  new Attribute[0]);
  }

  public override void DrawItem(Graphics g, DrawContext context)
  {
	base.DrawItem(g, context);
	float angle = RotationAngle;
	// The box is snapped outward to whole device pixels before rotation, so the outline falls on
	// pixel edges.
	RectangleF r = DrawingHelpers.SnapRectangleToPixels(BoundingBox, g);
	GraphicsState state = g.Save();
	RotateGraphics(g, angle, r);

	GetPropertyDescriptor(Component, "DisplayType");
	g.DrawRectangle(penSelector, r.X, r.Y, r.Width, r.Height);

	// The saved state is restored before DrawOrderNumber, so the order number is drawn without the
	// rotation.
	g.Restore(state);

	DrawOrderNumber(g);
  }

  protected override HandleFlags EnabledHandles
  {
	get
	{
	  return HandleFlags.All;
	}
  }

  protected override bool ProportionalResize
  {
	get
	{
	  return true;
	}
  }

  [Browsable(false)]
  [DesignOnly(true)]
  [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
  public Object DataSource
  {
	get
	{
	  // Each missing step (no parent, no Groups property, null Groups value) gives null; with no
	  // GroupsSubSource property the Groups value is returned unchanged, and otherwise
	  // ListBindingHelper resolves the named member inside it.
	  IComponent chart = Parent;
	  if (chart == null)
		return null;

	  PropertyDescriptor groups = GetPropertyDescriptor(chart, "Groups");

	  if (groups == null)
		return null;

	  object groupsValue = groups.GetValue(chart);
	  if (groupsValue == null)
		return null;

	  PropertyDescriptor subSource = GetPropertyDescriptor(chart, "GroupsSubSource");
	  if (subSource == null)
		return groupsValue;

	  string subSourceValue = subSource.GetValue(chart) as string;
	  return ListBindingHelper.GetList(groupsValue, subSourceValue);
	}
  }
}
