/*
 * Positions a report item vertically during layout. NO records the offset at the start, and HO
 * moves it down by the item's height less its vertical padding and widens MaxOffset. HO then puts
 * the saved offset back unless the node advances. IO clones the node, carrying the padding across.
 */
using System;

using System.Linq;
using System.Windows;
using System.Windows.Controls;
using IxvoTran.Reporting.Wpf;

namespace A {
				class BNO : ONO {
								private Point savedOffset;
								private bool advancesOffset;
								private Thickness padding;
								public BNO(IxvoTran.Reporting.Wpf.ReportItem item, LNO parent, bool advances) : base(item, parent) {
												advancesOffset = advances;
								}

								public override string ToString() {
												return QNO.U(4823);
								}

								public override void KO(ZDO context) { }

								protected override void NO(EKO context) {
												base.NO(context);
												savedOffset = context.Offset;
								}

								protected override void HO(EKO context) {
												base.HO(context);
												Point offset = context.Offset;
												// For example, a height of 100 with top and bottom
												// padding of 5 each moves Y down by 90.
												offset.Y += DesignBounds.Height - (Padding.Top + Padding.Bottom);
												context.Offset = offset;
												context.MaxOffset = new Point(Math.Max(context.MaxOffset.X, context.Offset.X),
																								Math.Max(context.MaxOffset.Y, context.Offset.Y));
												// MaxOffset has already taken the advanced position,
												// so the extent still counts this item even when the
												// offset is restored.
												if (!advancesOffset) {
																context.Offset = savedOffset;
												}
												EC(false);
								}

								public override LNO IO(RNO report, LNO parent) {
												var clone = new BNO((object)Item as IxvoTran.Reporting.Wpf.ReportItem, parent, advancesOffset);
												clone.FC(this);
												// The padding field is assigned only here, so a node
												// built directly by the constructor keeps a zero
												// Thickness.
												clone.padding = Padding;
												return clone;
								}

								public override bool CanSplit {
												get { return true; }
								}

								public override bool WrapChildren {
												get { return true; }
								}

								public override Thickness Padding {
												get { return padding; }
								}
				}
}
