/*
 * Lays out a round gauge scale in WPF. It maps values to angles along an arc around a center point
 * and places pointers, ticks, labels and range bands by rotating them about that center.
 * MeasureOverride derives the center, radius and half extent from the available size, and every
 * arrange and geometry method reads those fields, so they rely on a measure pass having run first.
 * Each element is first positioned on the horizontal ray to the right of the center and then
 * rotated by its value's angle. GetAngleFromValue maps values forward, while GetAngleFromPoint
 * with GetValueFromAngle turns a screen point back into a value.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Shapes;
using ScaleTick = TickMarker;
namespace IxvoTran.Gauges.Wpf;
public class OvalScale:BaseScale
{
/// <summary>
/// Registers the dependency properties. Defaults are a relative radius of 0.5, a centered relative
/// center and no smaller-arc animation. Overriding DefaultStyleKey makes the default template
/// resolve by this type.
/// </summary>
static OvalScale()
{
ownerType = typeof(OvalScale);
ScaleRelativeRadiusProperty = DependencyProperty.Register(ResourceStrings.GetString(9395), typeof(double), ownerType, new PropertyMetadata((double)0.5, ScaleRelativeRadiusPropertyChanged));
ScaleRelativeCenterProperty = DependencyProperty.Register(ResourceStrings.GetString(9375), typeof(Point), ownerType, new PropertyMetadata(new Point((double)0.5, (double)0.5), ScaleRelativeCenterPropertyChanged));
OffsetProperty = DependencyProperty.Register(ResourceStrings.GetString(9598), typeof(Length), ownerType, new PropertyMetadata(OffsetPropertyChanged));
StartAngleProperty = DependencyProperty.Register(ResourceStrings.GetString(9589), typeof(double), ownerType, new PropertyMetadata(StartAnglePropertyChanged));
EndAngleProperty = DependencyProperty.Register(ResourceStrings.GetString(9537), typeof(double), ownerType, new PropertyMetadata(EndAnglePropertyChanged));
AnimateThroughSmallerArcProperty = DependencyProperty.Register(ResourceStrings.GetString(9518), typeof(bool), ownerType, new PropertyMetadata((bool)false, AnimateThroughSmallerArcPropertyChanged));
FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(ownerType, new FrameworkPropertyMetadata(ownerType));
}
public OvalScale()
{
}
public double ScaleRelativeRadius
{
get =>(double)GetValue(ScaleRelativeRadiusProperty);
set =>SetValue(ScaleRelativeRadiusProperty,value);
}
/// <summary>
/// Radius, center and offset changes pass true as the first InvalidateScale flag, while the angle
/// properties pass false.
/// </summary>
private static void ScaleRelativeRadiusPropertyChanged(DependencyObject sender,DependencyPropertyChangedEventArgs e)
{
BaseScale.InvalidateScale(sender,true,true);
}
public Point ScaleRelativeCenter
{
get =>(Point)GetValue(ScaleRelativeCenterProperty);
set =>SetValue(ScaleRelativeCenterProperty,value);
}
private static void ScaleRelativeCenterPropertyChanged(DependencyObject sender,DependencyPropertyChangedEventArgs e)
{
BaseScale.InvalidateScale(sender,true,true);
}
public Length Offset
{
get =>(Length)GetValue(OffsetProperty);
set =>SetValue(OffsetProperty,value);
}
private static void OffsetPropertyChanged(DependencyObject sender,DependencyPropertyChangedEventArgs e)
{
BaseScale.InvalidateScale(sender,true,true);
}
public double StartAngle
{
get =>(double)GetValue(StartAngleProperty);
set =>SetValue(StartAngleProperty,value);
}
private static void StartAnglePropertyChanged(DependencyObject sender,DependencyPropertyChangedEventArgs e)
{
BaseScale.InvalidateScale(sender,false,true);
}
public double EndAngle
{
get =>(double)GetValue(EndAngleProperty);
set =>SetValue(EndAngleProperty,value);
}
private static void EndAnglePropertyChanged(DependencyObject sender,DependencyPropertyChangedEventArgs e)
{
BaseScale.InvalidateScale(sender,false,true);
}
public bool AnimateThroughSmallerArc
{
get =>(bool)GetValue(AnimateThroughSmallerArcProperty);
set =>SetValue(AnimateThroughSmallerArcProperty,value);
}
/// <summary>
/// Runs only on the instance passed as sender, using the new flag value.
/// </summary>
private static void AnimateThroughSmallerArcPropertyChanged(DependencyObject sender,DependencyPropertyChangedEventArgs e)
{
(sender as OvalScale).UpdatePointerAngles((bool)e.NewValue);
}
/// <summary>
/// When smaller-arc mode is turned off, pointers that ArrangePointer left with a shifted angle are
/// snapped back. Passing null to BeginAnimation removes the running animation, so the directly set
/// angle takes effect. Only pointers still carrying the two-child translate-then-rotate group are
/// touched, and turning the mode on does nothing here.
/// </summary>
private void UpdatePointerAngles(bool animateThroughSmallerArc)
{
if(!animateThroughSmallerArc)
{
foreach(Pointer pointer in Pointers)
{
if((pointer.RenderTransform is TransformGroup group)&&(group.Children.Count==2)&&(group.Children[0]is TranslateTransform)&&(group.Children[1]is RotateTransform))
{
RotateTransform rotate=group.Children[1]as RotateTransform;
double value=ApplyFunction(pointer.Value);
double angle=GetAngleFromValue(value);
rotate.BeginAnimation(RotateTransform.AngleProperty,null);
rotate.Angle=angle;
}
}
}
}
/// <summary>
/// Point on the scale's outer edge along the 0° ray, pulled toward the center by Offset; its Y
/// always equals center.Y.
/// </summary>
private Point BasePoint=>new Point(center.X+radius-ResolveLength(Offset),center.Y);
/// <summary>
/// Infinite constraints count as 0. Example: 200 by 100 with radius factor 0.5 gives radius 50 and
/// half extent 50, and the default relative center gives center (100,50).
/// </summary>
protected override Size MeasureOverride(Size constraint)
{
double width=constraint.Width;
if(double.IsInfinity(width))
{
width=0;
}
double height=constraint.Height;
if(double.IsInfinity(height))
{
height=0;
}
radius=Math.Min(width,height)*ScaleRelativeRadius;
measuredSize=new Size(width,height);
halfExtent=Math.Min(width,height)/2;
center=new Point(width*ScaleRelativeCenter.X,height*ScaleRelativeCenter.Y);
return base.MeasureOverride(constraint);
}
/// <summary>
/// Clamps points outside the arc to MinValue or MaxValue, whereas GetAbsoluteValueFromPoint
/// extrapolates past the ends.
/// </summary>
public override double GetValueFromPoint(Point point)
{
return GetValueFromAngle(GetAngleFromPoint(point),true);
}
public override double GetAbsoluteValueFromPoint(Point point)
{
return GetValueFromAngle(GetAngleFromPoint(point),false);
}
/// <summary>
/// Linear interpolation of the band width by angle, not clamped to the arc. Example: angles 0 to
/// 180 with widths 10 and 20 give 15 at 90°. Equal angles return the start width to avoid dividing
/// by zero.
/// </summary>
private double GetWidthAtAngle(double angle)
{
double startWidth=ResolveLength(StartWidth);
double endWidth=ResolveLength(EndWidth);
if(StartAngle==EndAngle)
{
return startWidth;
}
double fraction=(angle-StartAngle)/(EndAngle-StartAngle);
return startWidth+(endWidth-startWidth)*fraction;
}
/// <summary>
/// Returns degrees clockwise from the positive X axis, with screen Y pointing down. Results fall in
/// 0..360, except that a point straight above gives -90, which GetValueFromAngle normalizes.
/// Example: offset (-10,-10) gives atan 45° plus 180, so 225.
/// </summary>
private double GetAngleFromPoint(Point point)
{
if(Math.Abs(point.X-center.X)<double.Epsilon)
{
return point.Y>center.Y?90:-90;
}
double angle=Math.Atan((point.Y-center.Y)/(point.X-center.X));
if(point.X>=center.X)
{
if(!(point.Y>=center.Y))
{
angle=2*Math.PI+angle;
}
}
else if(point.Y>=center.Y)
{
angle=Math.PI+angle;
}
else
{
angle=Math.PI+angle;
}
return(angle*180)/Math.PI;
}
/// <summary>
/// The angle is first brought into 0..360, then shifted by whole turns into the min..max window. If
/// no shift lands inside, a clamped result snaps to the nearer end of the arc and an unclamped one
/// is extrapolated past that end. Example: start 135, end
/// 405, angle 120 gives 15 below and 75 above, so MinValue. On a tie MaxValue wins.
/// </summary>
private double GetValueFromAngle(double rawAngle,bool clamp)
{
double angle=(rawAngle+360)%360;
double distanceBelow=0;
double distanceAbove=0;
double minAngle=Math.Min(StartAngle,EndAngle);
double maxAngle=Math.Max(StartAngle,EndAngle);
double sweep=maxAngle-minAngle;
while(angle<minAngle)
{
angle+=360;
}
// Records how far the last step overshot maxAngle before wrapping; the next loop records the
// shortfall below minAngle the same way, feeding the clamp choice.
while(angle>maxAngle)
{
distanceAbove=angle-maxAngle;
angle-=360;
}
while(angle<minAngle)
{
distanceBelow=minAngle-angle;
angle+=360;
}
// Both loops can exit with the angle still outside, because adding 360 in the last loop may jump
// past maxAngle.
if((angle<minAngle)||(maxAngle<angle))
{
if(clamp)
{
if(distanceBelow<distanceAbove)
{
return base.MinValue;
}
return base.MaxValue;
}
angle=(distanceBelow<distanceAbove)?minAngle-distanceBelow:maxAngle+distanceAbove;
}
if(sweep==0)
{
return base.MinValue;
}
if(Math.Abs(base.MinValue-base.MaxValue)<double.Epsilon)
{
return base.MinValue;
}
double value=(angle-minAngle)/sweep*(base.MaxValue-base.MinValue)+base.MinValue;
// With StartAngle above EndAngle, minAngle belongs to MaxValue, so the value is mirrored. Example:
// start 270, end 90, values 0 to 100, angle 135 gives 25, mirrored to 75, and
// GetAngleFromValue(75) returns 135.
if(StartAngle>EndAngle)
{
value=base.MaxValue-value+base.MinValue;
}
return value;
}
/// <summary>
/// Clamps the value to MinValue..MaxValue and maps it linearly onto StartAngle..EndAngle. The
/// result is not wrapped: start 135, end 405, values 0 to 100 put 50 at 270. A zero sweep, an empty
/// value range or a NaN result gives StartAngle.
/// </summary>
private double GetAngleFromValue(double value)
{
double sweep=EndAngle-StartAngle;
if(value<base.MinValue)
{
value=base.MinValue;
}
if(value>base.MaxValue)
{
value=base.MaxValue;
}
if(sweep==0)
{
return StartAngle;
}
if(Math.Abs(base.MinValue-base.MaxValue)<double.Epsilon)
{
return StartAngle;
}
double result=StartAngle+((value-base.MinValue)/(base.MaxValue-base.MinValue))*sweep;
if((double.IsNaN(result))||(double.IsInfinity(result)))
{
return StartAngle;
}
return result;
}
/// <summary>
/// Resolves against the radius from the last measure; GetLengthInAxis resolves against halfExtent
/// instead.
/// </summary>
private double ResolveLength(Length length)
{
return GetAbsoluteValue(length,radius);
}
/// <summary>
/// Produces an unrotated point on the 0° ray, and callers rotate it by the angle. Callers translate
/// by X minus the element width, so the element's right edge lands on the returned X. Example:
/// center X 100, radius 80, no offsets, width 10, element width 6: OuterInside gives 180, covering
/// 174..180, while InnerInside gives 170, just inside the inner edge.
/// </summary>
private Point GetAlignedPoint(Length offset,Alignment alignment,double angle,Size size)
{
Point point=BasePoint;
point.X-=ResolveLength(offset);
double width=GetWidthAtAngle(angle);
switch(alignment)
{
case Alignment.InnerInside:
point.X-=width;
break;
case Alignment.InnerCenter:
point.X-=width-size.Width/2;
break;
case Alignment.InnerOutside:
point.X-=width-size.Width;
break;
case Alignment.TrueCenter:
point.X-=(width/2)-(size.Width/2);
break;
case Alignment.CenterInside:
point.X-=width/2;
break;
case Alignment.CenterOutside:
point.X-=(width/2)-size.Width;
break;
case Alignment.OuterInside:
point.X-=0;
break;
case Alignment.OuterCenter:
point.X+=size.Width/2;
break;
case Alignment.OuterOutside:
point.X+=size.Width;
break;
}
return point;
}
/// <summary>
/// Aligned points lie on the horizontal ray through the center, so this equals their X distance
/// from the center.
/// </summary>
private double GetDistanceFromCenter(Point point)
{
return Math.Sqrt(Math.Pow(point.X-center.X,2)+Math.Pow(point.Y-center.Y,2));
}
/// <summary>
/// Returns silently when there is no template or the named part is not a Path. The band's outer
/// radius is radius minus Offset, and its inner radius at each end is that outer radius minus the
/// width resolved for that end.
/// </summary>
internal override void UpdateScalePath()
{
Path arcPath=(Template is not null)?Template.FindName(ResourceStrings.GetString(9667),this)as Path:null;
if(arcPath==null)
{
return;
}
double startWidth=ResolveLength(StartWidth);
double endWidth=ResolveLength(EndWidth);
double outerRadius=radius-ResolveLength(Offset);
arcPath.Data=GeometryFactory.CreateArcBand(center.X,center.Y,outerRadius-startWidth,outerRadius,outerRadius-endWidth,outerRadius,StartAngle,EndAngle);
}
internal override double GetLengthInAxis(Length length)
{
return GetAbsoluteValue(length,halfExtent);
}
/// <summary>
/// Ignores the incoming size; both dimensions resolve against the radius.
/// </summary>
internal override Size GetPointerSize(Pointer pointer,Size size)
{
return new Size(ResolveLength(pointer.PointerWidth),ResolveLength(pointer.PointerHeight));
}
/// <summary>
/// Animates only when the pointer is animated, its value changed and CanAnimate allows it, and only
/// if the existing transform group can be reused so the rotation starts from its current angle.
/// Otherwise a fresh group is built and the pointer jumps to the angle. Translating by half the
/// pointer height and the offset places that point of the pointer on the center, which the rotation
/// then pivots around.
/// </summary>
internal override void ArrangePointer(Pointer pointer)
{
bool animate=(pointer.IsAnimated&&pointer.HasValueChanged)&&CanAnimate();
double offset=ResolveLength(pointer.PointerOffset);
double value=ApplyFunction(pointer.Value);
double angle=GetAngleFromValue(value);
if(animate&&(pointer.RenderTransform is TransformGroup group)&&(group.Children.Count==2)&&(group.Children[0]is TranslateTransform)&&(group.Children[1]is RotateTransform))
{
TranslateTransform translate=group.Children[0]as TranslateTransform;
RotateTransform rotate=group.Children[1]as RotateTransform;
translate.X=center.X-(pointer.DesiredSize.Height/2)-offset;
translate.Y=center.Y-(pointer.DesiredSize.Height/2);
// Unwraps the target so the move from the current angle is at most 180°. Example: current 350,
// target 10 becomes 370, a 20° turn instead of 340°.
if(AnimateThroughSmallerArc)
{
double currentAngle=rotate.Angle;
if(angle>currentAngle)
{
while((angle)-currentAngle>360)
{
angle-=360;
}
if((angle)-currentAngle>180)
{
angle-=360;
}
}
else
{
while((currentAngle)-angle>360)
{
angle+=360;
}
if((currentAngle)-angle>180)
{
angle+=360;
}
}
}
DoubleAnimation animation=new DoubleAnimation{To=angle,Duration=PointerAnimationDuration,DecelerationRatio=PointerAnimationDecelerationRatio};
// Pivot is refreshed on every arrange because the center can move after a new measure.
rotate.CenterX=center.X;
rotate.CenterY=center.Y;
rotate.BeginAnimation(RotateTransform.AngleProperty,animation);
}
else
{
TransformGroup newGroup=new TransformGroup();
newGroup.Children.Add(new TranslateTransform{X=center.X-(pointer.DesiredSize.Height/2)-offset,Y=center.Y-(pointer.DesiredSize.Height/2)});
newGroup.Children.Add(new RotateTransform{Angle=angle,CenterX=center.X,CenterY=center.Y});
pointer.RenderTransform=newGroup;
}
}
internal override Size GetTickSize(ScaleTick tick,Size size)
{
return new Size(ResolveLength(tick.Settings.TickWidth),ResolveLength(tick.Settings.TickHeight));
}
/// <summary>
/// Tick angle comes straight from RawValue. The tick is placed on the 0° ray, then rotated about
/// the scale center.
/// </summary>
internal override void ArrangeTick(ScaleTick tick)
{
TickSettings settings=tick.Settings;
Size size=tick.DesiredSize;
double angle=GetAngleFromValue(tick.RawValue);
Point position=GetAlignedPoint(settings.TickOffset,settings.TickAlignment,angle,size);
TransformGroup group=new TransformGroup();
group.Children.Add(new TranslateTransform{X=position.X-size.Width,Y=position.Y-(size.Height/2)});
group.Children.Add(new RotateTransform{Angle=angle,CenterX=center.X,CenterY=center.Y});
tick.RenderTransform=group;
}
/// <summary>
/// Transforms apply in order: spin the label about its own middle, place it on the 0° ray, then
/// rotate it about the scale center.
/// </summary>
internal override void ArrangeTickLabel(TickLabel tickLabel)
{
TickSettings settings=tickLabel.Settings;
Size size=tickLabel.DesiredSize;
double angle=GetAngleFromValue(tickLabel.RawValue);
Point position=GetAlignedPoint(settings.LabelOffset,settings.LabelAlignment,angle,size);
double labelAngle=0;
double normalized=(angle+360)%360;
switch(settings.LabelRotation)
{
// Cancels the outer rotation, for a net turn of a whole multiple of 360, so the text stays
// upright.
case LabelRotation.None:
labelAngle=-normalized;
break;
case LabelRotation.BaselineToCenter:
labelAngle=90;
break;
case LabelRotation.BaselineAwayFromCenter:
labelAngle=-90;
break;
// Chooses between the two radial orientations by half: 0..180 is the lower half on screen.
case LabelRotation.Auto:
if((normalized>=0)&&(normalized<=180))
{
labelAngle=-90;
}
else
{
labelAngle=90;
}
break;
// On the left half the label flips 180 so the outer rotation does not leave it upside down.
case LabelRotation.Sideways:
if(((normalized>=0)&&(normalized<=90))||((normalized>=270)&&(normalized<=360)))
{
labelAngle=0;
}
else
{
labelAngle=180;
}
break;
}
TransformGroup group=new TransformGroup();
group.Children.Add(new RotateTransform{Angle=labelAngle,CenterX=size.Width/2,CenterY=size.Height/2});
group.Children.Add(new TranslateTransform{X=position.X-size.Width,Y=position.Y-(size.Height/2)});
group.Children.Add(new RotateTransform{Angle=angle,CenterX=center.X,CenterY=center.Y});
tickLabel.RenderTransform=group;
}
/// <summary>
/// Ranges take the full measured area, since their geometry is drawn in scale coordinates.
/// </summary>
internal override Size GetRangeSize(Range range,Size size)
{
return measuredSize;
}
/// <summary>
/// AutoSize ranges follow the scale band width at their end angles; others resolve their own
/// widths. Each alignment turns an aligned point, given an empty size so size terms vanish, into
/// inner and outer radii at both ends.
/// </summary>
internal override Geometry GetRangeGeometry(Range range)
{
Size emptySize=new Size();
double minValue=ApplyFunction(range.MinValue);
double maxValue=ApplyFunction(range.MaxValue);
double startAngle=GetAngleFromValue(minValue);
double endAngle=GetAngleFromValue(maxValue);
double startWidth=0;
double endWidth=0;
if(range.AutoSize)
{
startWidth=GetWidthAtAngle(startAngle);
endWidth=GetWidthAtAngle(endAngle);
}
else
{
startWidth=ResolveLength(range.StartWidth);
endWidth=ResolveLength(range.EndWidth);
}
// These 100-based radii remain only for an Alignment value that no case handles.
double startInner=100;
double startOuter=startInner+startWidth;
double endInner=100;
double endOuter=endInner+endWidth;
switch(range.Alignment)
{
case Alignment.InnerInside:
startOuter=GetDistanceFromCenter(GetAlignedPoint(range.Offset,range.Alignment,startAngle,emptySize));
startInner=startOuter-startWidth;
endOuter=GetDistanceFromCenter(GetAlignedPoint(range.Offset,range.Alignment,endAngle,emptySize));
endInner=endOuter-endWidth;
break;
// Example: radius 80, no offsets, width 10: the aligned point is 75 out, plus half the width gives
// outer 80 and inner 70, exactly filling the scale band.
case Alignment.TrueCenter:
startOuter=GetDistanceFromCenter(GetAlignedPoint(range.Offset,range.Alignment,startAngle,emptySize))+(startWidth/2);
startInner=startOuter-startWidth;
endOuter=GetDistanceFromCenter(GetAlignedPoint(range.Offset,range.Alignment,endAngle,emptySize))+(endWidth/2);
endInner=endOuter-endWidth;
break;
case Alignment.CenterInside:
startOuter=GetDistanceFromCenter(GetAlignedPoint(range.Offset,range.Alignment,startAngle,emptySize));
startInner=startOuter-startWidth;
endOuter=GetDistanceFromCenter(GetAlignedPoint(range.Offset,range.Alignment,endAngle,emptySize));
endInner=endOuter-endWidth;
break;
case Alignment.CenterOutside:
startOuter=GetDistanceFromCenter(GetAlignedPoint(range.Offset,range.Alignment,startAngle,emptySize))+startWidth;
startInner=startOuter-startWidth;
endOuter=GetDistanceFromCenter(GetAlignedPoint(range.Offset,range.Alignment,endAngle,emptySize))+endWidth;
endInner=endOuter-endWidth;
break;
case Alignment.InnerCenter:
startInner=GetDistanceFromCenter(GetAlignedPoint(range.Offset,range.Alignment,startAngle,emptySize))-(startWidth/2);
startOuter=startInner+startWidth;
endInner=GetDistanceFromCenter(GetAlignedPoint(range.Offset,range.Alignment,endAngle,emptySize))-(endWidth/2);
endOuter=endInner+endWidth;
break;
case Alignment.InnerOutside:
startInner=GetDistanceFromCenter(GetAlignedPoint(range.Offset,range.Alignment,startAngle,emptySize));
startOuter=startInner+startWidth;
endInner=GetDistanceFromCenter(GetAlignedPoint(range.Offset,range.Alignment,endAngle,emptySize));
endOuter=endInner+endWidth;
break;
case Alignment.OuterCenter:
startInner=GetDistanceFromCenter(GetAlignedPoint(range.Offset,range.Alignment,startAngle,emptySize))-(startWidth/2);
startOuter=startInner+startWidth;
endInner=GetDistanceFromCenter(GetAlignedPoint(range.Offset,range.Alignment,endAngle,emptySize))-(endWidth/2);
endOuter=endInner+endWidth;
break;
case Alignment.OuterInside:
startOuter=GetDistanceFromCenter(GetAlignedPoint(range.Offset,range.Alignment,startAngle,emptySize));
startInner=startOuter-startWidth;
endOuter=GetDistanceFromCenter(GetAlignedPoint(range.Offset,range.Alignment,endAngle,emptySize));
endInner=endOuter-endWidth;
break;
case Alignment.OuterOutside:
startInner=GetDistanceFromCenter(GetAlignedPoint(range.Offset,range.Alignment,startAngle,emptySize));
startOuter=startInner+startWidth;
endInner=GetDistanceFromCenter(GetAlignedPoint(range.Offset,range.Alignment,endAngle,emptySize));
endOuter=endInner+endWidth;
break;
}
return GeometryFactory.CreateArcBandDetailed(center.X,center.Y,startInner,startOuter,endInner,endOuter,startAngle,endAngle,range.CapStart,range.CapEnd,range.StrokeInside,range.StrokeOutside);
}
private static readonly Type ownerType;
public static readonly DependencyProperty ScaleRelativeRadiusProperty;
public static readonly DependencyProperty ScaleRelativeCenterProperty;
public static readonly DependencyProperty OffsetProperty;
public static readonly DependencyProperty StartAngleProperty;
public static readonly DependencyProperty EndAngleProperty;
public static readonly DependencyProperty AnimateThroughSmallerArcProperty;
/// <summary>
/// Set in MeasureOverride and read by all layout methods.
/// </summary>
private double radius;
private double halfExtent;
private Point center;
private Size measuredSize;
}
