/*
 * Lays out a report item over its design height minus vertical padding: BF records the context
 * offset, then SF moves the offset down by that height, widens MaxOffset to reach it, and restores
 * the recorded offset unless advancing was requested.
 */
using System; using IxvoTran.Reporting.Wpf; using System.
Linq; using System.Windows; using System.IO; using System.IO.Packaging; using System.Text;
using System.Collections.Generic; using System.Windows.Media; using System.Windows.Shapes
; using System.Windows.Controls; using System.Windows.Automation.Peers; using System.Windows.
Xps.Packaging; namespace A { internal class GBF : DYF { private Point startOffset; private bool advanceOffset;
/// <summary>
/// The advance flag decides whether later content starts below this item or back at its start.
/// Padding stays zero until NF copies it, so a height of 100 moves Y by 100.
/// </summary>
private Thickness padding; public GBF (ReportItem item, PBF parent, bool advance) : base (item, parent) { advanceOffset = advance; } public override string
ToString () { return JBF.V (4823); } public override void YF (MZF context) { } protected override void BF (LYF context) { base
.BF (context); startOffset = context.Offset; } protected override void SF (LYF context) { base.SF (context); var offset = context.Offset; offset.Y += DesignBounds.Height
- (Padding.Top + Padding.Bottom); context.Offset = offset; context.MaxOffset = new Point (Math.Max (context.MaxOffset.X, context.Offset.X)
, Math.Max (context.MaxOffset.Y, context.Offset.Y)); if (!advanceOffset) context.Offset = startOffset; GV (false); } public override
PBF NF (LBF source, PBF parent) { var copy = new GBF (Item as ReportItem, parent, advanceOffset); copy.OV (this); copy.padding = Padding; return copy
; } public override bool CanSplit { get { return true; } } public override bool WrapChildren { get
{ return true; } } public override Thickness Padding { get { return padding; } } } }
