/*
 * Holds the resource-view configuration of a calendar control; most settings keep a sentinel
 * meaning "unspecified" and resolve first to the calendar's current theme, then to a hard-coded
 * fallback. Setters validate ranges, skip unchanged values, store the new value and call
 * OnInternalSettingsChanged with an update category (Layout, Style, Behavior or Exclusive) so the
 * base class can refresh the view. That override first recomputes the cached isHiding flag from
 * the bottom timeline, hidden days and visible hours. Each public property has private
 * ShouldSerializeX and ResetX partners, found by name under the designer serialization convention,
 * which ShouldSerialize and Reset combine. Three owned TimelineSettings and two Style objects are
 * wired up in the constructor, and theme changes re-point the styles to the new theme.
 */
namespace IxvoTran.Scheduling.WinForms{using System;using System.ComponentModel;using System.Text;using System.Drawing;using IxvoTran.Scheduling;using System.ComponentModel.Design.Serialization;using System.Diagnostics;using System.Windows.Forms;
/// <summary>
/// ExpandableObjectConverter lets a property grid expand this object in place. The field
/// initializers set the "unspecified" sentinels: -1 for most ints, -2 for headerSpacing because -1
/// is a real value there, a TimeSpan of -1 ticks for scrollStep, Color.Empty for colors, null for
/// rowTitleFormat and the Unspecified member of each enum. A getter only consults the theme while
/// its field still holds the sentinel.
/// </summary>
[TypeConverterAttribute(typeof(ExpandableObjectConverter))]public class ResourceViewSettings:ViewSettings{private Style style;private Style weekendStyle;private ResourceViewStyle viewStyle=ResourceViewStyle.Unspecified;private int timelines=-1;private int timelineScale=-1;private TimelineSettings bottomTimeline;private TimelineSettings middleTimeline;private TimelineSettings topTimeline;private TimeSpan scrollStep=new TimeSpan(-1);private int headerSpacing=-2;private int laneSize=-1;private State groupRowHeader=State.Unspecified;private int rowHeaderSize=-1;private State expandableRows=State.Unspecified;private LineStyle gridStyle=LineStyle.Unspecified;private LineStyle innerGridStyle=LineStyle.Unspecified;private ResourceLengthMethod resourceLengthMethod=ResourceLengthMethod.Unspecified;private int minResourceLength=-1;private int visibleRows=-1;private int minRowSize=-1;private int minItemSize=-1;private int maxItemSize=-1;private TimeUnit snapUnit=TimeUnit.Unspecified;private int snapUnitCount=-1;private State showSubTicks=State.Unspecified;private int subTickSize=-1;private ResourceResizeMethod resourceResizeMethod=ResourceResizeMethod.Unspecified;private State showResourceDuration=State.Unspecified;private ShadowStyle headerShadowStyle=ShadowStyle.Unspecified;private Color headerShadowColor=Color.Empty;private int headerShadowOffset=-1;private DaysOfWeek hiddenDays=DaysOfWeek.None;private TimeSpan visibleStartTime;private TimeSpan visibleEndTime;private State showPaddingDates=State.Unspecified;private ItemAction expandActiveItemOn=ItemAction.Unspecified;private float cellOffset;private State allowResizeRowHeaders=State.Unspecified;private State allowMoveRowHeaders=State.Unspecified;private State enableCollisions=State.Unspecified;private State allowReorderResources=State.Unspecified;private Color reorderIndicatorColor=Color.Empty;private int reorderIndicatorWidth=-1;private State enableRowTitleFormat=State.Unspecified;private string rowTitleFormat;private TemplateFormatter rowFormat;private bool isHiding;
/// <summary>
/// Sets the same sentinels again and puts the visible time range at the full day, 0h to 24h. Each
/// timeline forwards its Changed event through OnTimelineSettingsChanged, so timeline edits also
/// refresh isHiding. With a calendar, both styles are built from the current theme's resource-view
/// styles and the object subscribes to ThemeChanged. Without one, plain styles are used and no
/// theme subscription exists, so every getter falls back to its hard-coded default.
/// </summary>
internal ResourceViewSettings(Calendar calendar):base(calendar){viewStyle=ResourceViewStyle.Unspecified;timelines=-1;timelineScale=-1;scrollStep=new TimeSpan(-1);headerSpacing=-2;laneSize=-1;groupRowHeader=State.Unspecified;rowHeaderSize=-1;expandableRows=State.Unspecified;gridStyle=LineStyle.Unspecified;innerGridStyle=LineStyle.Unspecified;resourceLengthMethod=ResourceLengthMethod.Unspecified;minResourceLength=-1;visibleRows=-1;minRowSize=-1;minItemSize=-1;maxItemSize=-1;snapUnit=TimeUnit.Unspecified;snapUnitCount=-1;showSubTicks=State.Unspecified;subTickSize=-1;resourceResizeMethod=ResourceResizeMethod.Unspecified;showResourceDuration=State.Unspecified;headerShadowStyle=ShadowStyle.Unspecified;headerShadowColor=Color.Empty;headerShadowOffset=-1;showPaddingDates=State.Unspecified;expandActiveItemOn=ItemAction.Unspecified;enableRowTitleFormat=State.Unspecified;allowResizeRowHeaders=State.Unspecified;allowMoveRowHeaders=State.Unspecified;enableCollisions=State.Unspecified;allowReorderResources=State.Unspecified;reorderIndicatorColor=Color.Empty;reorderIndicatorWidth=-1;hiddenDays=DaysOfWeek.None;visibleStartTime=DefaultStartTime;visibleEndTime=DefaultEndTime;bottomTimeline=new TimelineSettings(calendar,TimelineKind.Bottom);bottomTimeline.Changed+=new EventHandler<CellUpdateEventArgs>(OnTimelineSettingsChanged);middleTimeline=new TimelineSettings(calendar,TimelineKind.Middle);middleTimeline.Changed+=new EventHandler<CellUpdateEventArgs>(OnTimelineSettingsChanged);topTimeline=new TimelineSettings(calendar,TimelineKind.Top);topTimeline.Changed+=new EventHandler<CellUpdateEventArgs>(OnTimelineSettingsChanged);if(calendar!=null){style=new Style(calendar.GetCurrentTheme().ResourceViewSettings.Style);style.Changed+=new EventHandler(OnStyleChanged);weekendStyle=new Style(calendar.GetCurrentTheme().ResourceViewSettings.WeekendStyle);weekendStyle.Changed+=new EventHandler(OnStyleChanged);calendar.ThemeChanged+=new EventHandler(OnThemeChanged);}else{style=new Style();weekendStyle=new Style();}}
/// <summary>
/// True as soon as any member differs from its unspecified state; the || chain stops at the first
/// true. Style and timeline members ask the owned objects, so a change made inside
/// BottomTimelineSettings alone is enough to make this true.
/// </summary>
internal bool ShouldSerialize(){return(ShouldSerializeBottomTimelineSettings()||ShouldSerializeCellOffset()||ShouldSerializeEnableRowTitleFormat()||ShouldSerializeExpandableRows()||ShouldSerializeExpandActiveItemOn()||ShouldSerializeGridStyle()||ShouldSerializeGroupRowHeader()||ShouldSerializeHeaderShadowColor()||ShouldSerializeHeaderShadowOffset()||ShouldSerializeHeaderShadowStyle()||ShouldSerializeHeaderSpacing()||ShouldSerializeInnerGridStyle()||ShouldSerializeLaneSize()||ShouldSerializeMiddleTimelineSettings()||ShouldSerializeMinItemSize()||ShouldSerializeMaxItemSize()||ShouldSerializeMinResourceLength()||ShouldSerializeMinRowSize()||ShouldSerializeResourceLengthMethod()||ShouldSerializeResourceResizeMethod()||ShouldSerializeRowHeaderSize()||ShouldSerializeRowTitleFormat()||ShouldSerializeScrollStep()||ShouldSerializeShowPaddingDates()||ShouldSerializeShowResourceDuration()||ShouldSerializeShowSubTicks()||ShouldSerializeSnapUnit()||ShouldSerializeSnapUnitCount()||ShouldSerializeStyle()||ShouldSerializeSubTickSize()||ShouldSerializeTimelines()||ShouldSerializeTimelineScale()||ShouldSerializeTopTimelineSettings()||ShouldSerializeViewStyle()||ShouldSerializeVisibleRows()||ShouldSerializeWeekendStyle()||ShouldSerializeHiddenDays()||ShouldSerializeVisibleStartTime()||ShouldSerializeVisibleEndTime()||ShouldSerializeAllowMoveRowHeaders()||ShouldSerializeAllowResizeRowHeaders()||ShouldSerializeAllowReorderResources()||ShouldSerializeReorderIndicatorColor()||ShouldSerializeReorderIndicatorWidth());}
/// <summary>
/// Most ResetX methods assign through the public setter, so each member that actually changes
/// raises its own change notification. One call can therefore cause many refreshes. Start time is
/// reset before end time; start becomes 0h, which is always below any stored end, so neither
/// setter's range check can throw here.
/// </summary>
internal void Reset(){ResetBottomTimelineSettings();ResetCellOffset();ResetEnableRowTitleFormat();ResetExpandableRows();ResetExpandActiveItemOn();ResetGridStyle();ResetGroupRowHeader();ResetHeaderShadowColor();ResetHeaderShadowOffset();ResetHeaderShadowStyle();ResetHeaderSpacing();ResetInnerGridStyle();ResetLaneSize();ResetMiddleTimelineSettings();ResetMinItemSize();ResetMaxItemSize();ResetMinResourceLength();ResetMinRowSize();ResetResourceLengthMethod();ResetResourceResizeMethod();ResetRowHeaderSize();ResetAllowResizeRowHeaders();ResetAllowMoveRowHeaders();ResetEnableCollisions();ResetRowTitleFormat();ResetScrollStep();ResetShowPaddingDates();ResetShowResourceDuration();ResetShowSubTicks();ResetSnapUnit();ResetSnapUnitCount();ResetStyle();ResetSubTickSize();ResetTimelines();ResetTimelineScale();ResetTopTimelineSettings();ResetViewStyle();ResetVisibleRows();ResetWeekendStyle();ResetHiddenDays();ResetVisibleStartTime();ResetVisibleEndTime();ResetAllowReorderResources();ResetReorderIndicatorColor();ResetReorderIndicatorWidth();}
/// <summary>
/// Passes on the update type and cell types the timeline reports. Going through the override also
/// recomputes isHiding, which depends on the bottom timeline's unit and unit count.
/// </summary>
private void OnTimelineSettingsChanged(object sender,CellUpdateEventArgs e){OnInternalSettingsChanged(e.UpdateType,e.CellTypes);}
/// <summary>
/// Any edit inside either style is reported as a Style update for item cells, whichever style
/// raised it.
/// </summary>
private void OnStyleChanged(object sender,EventArgs e){OnInternalSettingsChanged(UpdateType.Style,CellTypeFlags.Item);}
/// <summary>
/// isHiding is recomputed before the base class is notified. Anything that runs during that
/// notification and reads IsHiding therefore sees a value that matches the new settings.
/// </summary>
internal override void OnInternalSettingsChanged(UpdateType updateType,CellTypeFlags cellTypes){UpdateIsHiding();base.OnInternalSettingsChanged(updateType,cellTypes);}
/// <summary>
/// Re-points both styles' cascade parents to the new theme. It also drops the cached row formatter,
/// so RowFormat rebuilds from RowTitleFormat, which may now resolve to the new theme's format. No
/// change notification is raised here.
/// </summary>
private void OnThemeChanged(object sender,EventArgs e){if(this.Calendar!=null){style.SetCascadeStyle(this.Calendar.GetCurrentTheme().ResourceViewSettings.Style);weekendStyle.SetCascadeStyle(this.Calendar.GetCurrentTheme().ResourceViewSettings.WeekendStyle);rowFormat=null;}}
/// <summary>
/// Setting a null style throws. The old style loses its handler and its cascade parent before it is
/// replaced, so it no longer reacts to or inherits from this view. The new style inherits from the
/// theme only when a calendar exists, then gets the Changed handler. This setter reports a Layout
/// update, while the WeekendStyle setter reports a Style update.
/// </summary>
[Description("The default visual appearance of calendar elements.")]public override Style Style{get{return style;}set{if(value==null)throw new ArgumentNullException(StringResources.GetString(18776),MessageFormatter.Format(StringResources.GetString(18754),new object[]{StringResources.GetString(20060)}));style.Changed-=new EventHandler(OnStyleChanged);style.SetCascadeStyle(null);style=value;if(this.Calendar!=null){style.SetCascadeStyle(this.Calendar.GetCurrentTheme().ResourceViewSettings.Style);}style.Changed+=new EventHandler(OnStyleChanged);OnInternalSettingsChanged(UpdateType.Layout,CellTypeFlags.Item);}}private bool ShouldSerializeStyle(){return style.ShouldSerialize();}private void ResetStyle(){style.Reset();}
/// <summary>
/// Uses the same swap sequence as Style: unhook and detach the old style, adopt the new one,
/// cascade it from the theme's weekend style, then hook it. A null value throws before anything
/// changes.
/// </summary>
[Description("The style of the weekend cells.")]public Style WeekendStyle{get{return weekendStyle;}set{if(value==null)throw new ArgumentNullException(StringResources.GetString(30163),MessageFormatter.Format(StringResources.GetString(30199),new object[]{StringResources.GetString(19130)}));weekendStyle.Changed-=new EventHandler(OnStyleChanged);weekendStyle.SetCascadeStyle(null);weekendStyle=value;if(this.Calendar!=null){weekendStyle.SetCascadeStyle(this.Calendar.GetCurrentTheme().ResourceViewSettings.WeekendStyle);}weekendStyle.Changed+=new EventHandler(OnStyleChanged);OnInternalSettingsChanged(UpdateType.Style,CellTypeFlags.Item);}}private bool ShouldSerializeWeekendStyle(){return weekendStyle.ShouldSerialize();}private void ResetWeekendStyle(){weekendStyle.Reset();}
/// <summary>
/// Resolution order shared by most properties: the stored value, else the theme's value when a
/// calendar exists, else General. ResetViewStyle assigns Unspecified through the setter, which
/// stores the sentinel so the getter falls back again. The change is reported as Exclusive.
/// </summary>
[Description("The style of the view."),RefreshProperties(RefreshProperties.Repaint)]public ResourceViewStyle ViewStyle{get{if(viewStyle!=ResourceViewStyle.Unspecified)return viewStyle;if(this.Calendar!=null)return this.Calendar.GetCurrentTheme().ResourceViewSettings.ViewStyle;return ResourceViewStyle.General;}set{if(viewStyle==value)return;viewStyle=value;OnInternalSettingsChanged(UpdateType.Exclusive,CellTypeFlags.Item);}}private bool ShouldSerializeViewStyle(){return viewStyle!=ResourceViewStyle.Unspecified;}private void ResetViewStyle(){ViewStyle=ResourceViewStyle.Unspecified;}
/// <summary>
/// -1 skips validation so a reset can store the sentinel. Any other value must lie in 1..3; for
/// example, 0 or 4 throws, and 3 is accepted. The fallback without a calendar is 2.
/// </summary>
[Description("The number of timelines displayed in the view."),RefreshProperties(RefreshProperties.Repaint)]public int Timelines{get{if(timelines!=-1)return timelines;if(this.Calendar!=null)return this.Calendar.GetCurrentTheme().ResourceViewSettings.Timelines;return 2;}set{if(value!=-1){if(value<1||value>3)ScheduleHelpers.ThrowArgumentOutOfRange(StringResources.GetString(30087),MessageFormatter.Format(StringResources.GetString(30081),new object[]{value,StringResources.GetString(30200),1,3}));}if(timelines==value)return;timelines=value;OnInternalSettingsChanged(UpdateType.Layout,CellTypeFlags.Item);}}private bool ShouldSerializeTimelines(){return timelines!=-1;}private void ResetTimelines(){Timelines=-1;}
/// <summary>
/// Accepts 10 through 1000 or the -1 sentinel; 5 or 1001 throws. The fallback is 100, and a change
/// is reported as a Layout update.
/// </summary>
[Description("The scale factor of the timeline."),RefreshProperties(RefreshProperties.Repaint)]public int TimelineScale{get{if(timelineScale!=-1)return timelineScale;if(this.Calendar!=null)return this.Calendar.GetCurrentTheme().ResourceViewSettings.TimelineScale;return 100;}set{if(value!=-1){if(value<10||value>1000)ScheduleHelpers.ThrowArgumentOutOfRange(StringResources.GetString(30039),MessageFormatter.Format(StringResources.GetString(30033),new object[]{value,StringResources.GetString(30117),10,1000}));}if(timelineScale==value)return;timelineScale=value;OnInternalSettingsChanged(UpdateType.Layout,CellTypeFlags.Item);}}private bool ShouldSerializeTimelineScale(){return timelineScale!=-1;}private void ResetTimelineScale(){TimelineScale=-1;}
/// <summary>
/// Read-only; the Content visibility makes the designer serialize the timeline's own properties
/// instead of replacing the object. This timeline's unit also decides whether the visible-hours
/// range and hidden days apply at all (see UpdateIsHiding and RealVisibleStartTime).
/// </summary>
[Description("The bottom timeline settings."),DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]public TimelineSettings BottomTimelineSettings{get{return bottomTimeline;}}private bool ShouldSerializeBottomTimelineSettings(){return bottomTimeline.ShouldSerialize();}private void ResetBottomTimelineSettings(){bottomTimeline.Reset();}
/// <summary>
/// Same pattern as the bottom timeline: a read-only owned object whose inner state is serialized
/// and reset in place.
/// </summary>
[Description("The middle timeline settings."),DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]public TimelineSettings MiddleTimelineSettings{get{return middleTimeline;}}private bool ShouldSerializeMiddleTimelineSettings(){return middleTimeline.ShouldSerialize();}private void ResetMiddleTimelineSettings(){middleTimeline.Reset();}
/// <summary>
/// Same pattern for the top timeline; GetTimelineSettings maps TimelineKind.Top to this object.
/// </summary>
[Description("The top timeline settings."),DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]public TimelineSettings TopTimelineSettings{get{return topTimeline;}}private bool ShouldSerializeTopTimelineSettings(){return topTimeline.ShouldSerialize();}private void ResetTopTimelineSettings(){topTimeline.Reset();}
/// <summary>
/// The sentinel is a TimeSpan of exactly -1 ticks. Any other value below one second (TicksPerSecond
/// ticks) throws, so 500 ms is rejected and 1 s is accepted. Other negative spans are rejected by
/// the same check. The fallback is one day, and a change is reported as a Behavior update.
/// </summary>
[Description("The time modification interval when the user scrolls the view."),RefreshProperties(RefreshProperties.Repaint)]public TimeSpan ScrollStep{get{if(scrollStep.Ticks!=-1)return scrollStep;if(this.Calendar!=null)return this.Calendar.GetCurrentTheme().ResourceViewSettings.ScrollStep;return TimeSpanFactory.OneDay;}set{if(value.Ticks!=-1){if(value.Ticks<TimeSpan.TicksPerSecond)ScheduleHelpers.ThrowArgumentOutOfRange(StringResources.GetString(29954),MessageFormatter.Format(StringResources.GetString(29964),new object[]{value,StringResources.GetString(30079),StringResources.GetString(29979)}));}if(scrollStep==value)return;scrollStep=value;OnInternalSettingsChanged(UpdateType.Behavior,CellTypeFlags.Item);}}private bool ShouldSerializeScrollStep(){return scrollStep.Ticks!=-1;}private void ResetScrollStep(){ScrollStep=new TimeSpan(-1);}
/// <summary>
/// Both read straight from the calendar, so they require a non-null Calendar; no theme or sentinel
/// logic applies.
/// </summary>
internal DateTime StartDate{get{return this.Calendar.Date;}}internal DateTime EndDate{get{return this.Calendar.EndDate;}}
/// <summary>
/// Uses -2 as "unspecified" because -1 is itself a usable value and is also the hard-coded
/// fallback. Values below -1 throw, so -1, 0 and larger are accepted.
/// </summary>
[Description("The amount of space between headers."),RefreshProperties(RefreshProperties.Repaint)]public int HeaderSpacing{get{if(headerSpacing!=-2)return headerSpacing;if(this.Calendar!=null)return this.Calendar.GetCurrentTheme().ResourceViewSettings.HeaderSpacing;return -1;}set{if(value!=-2){if(value<-1)ScheduleHelpers.ThrowArgumentOutOfRange(StringResources.GetString(29936),MessageFormatter.Format(StringResources.GetString(29946),new object[]{value,StringResources.GetString(29910),-1}));}if(headerSpacing==value)return;headerSpacing=value;OnInternalSettingsChanged(UpdateType.Layout,CellTypeFlags.Item);}}private bool ShouldSerializeHeaderSpacing(){return headerSpacing!=-2;}private void ResetHeaderSpacing(){HeaderSpacing=-2;}
/// <summary>
/// Minimum 10 unless the -1 sentinel; 9 throws. The fallback is 26.
/// </summary>
[Description("The size of a single lane."),RefreshProperties(RefreshProperties.Repaint)]public int LaneSize{get{if(laneSize!=-1)return laneSize;if(this.Calendar!=null)return this.Calendar.GetCurrentTheme().ResourceViewSettings.LaneSize;return 26;}set{if(value!=-1){if(value<10)ScheduleHelpers.ThrowArgumentOutOfRange(StringResources.GetString(29841),MessageFormatter.Format(StringResources.GetString(29851),new object[]{value,StringResources.GetString(29930),10}));}if(laneSize==value)return;laneSize=value;OnInternalSettingsChanged(UpdateType.Layout,CellTypeFlags.Item);}}private bool ShouldSerializeLaneSize(){return laneSize!=-1;}private void ResetLaneSize(){LaneSize=-1;}
/// <summary>
/// Falls back to Enabled. The value actually used by the view may differ; see RealGroupRowHeader.
/// </summary>
[Description("Specifies whether the rows display the header as a group header."),RefreshProperties(RefreshProperties.Repaint)]public State GroupRowHeader{get{if(groupRowHeader!=State.Unspecified)return groupRowHeader;if(this.Calendar!=null)return this.Calendar.GetCurrentTheme().ResourceViewSettings.GroupRowHeader;return State.Enabled;}set{if(groupRowHeader==value)return;groupRowHeader=value;OnInternalSettingsChanged(UpdateType.Exclusive,CellTypeFlags.Item);}}private bool ShouldSerializeGroupRowHeader(){return groupRowHeader!=State.Unspecified;}private void ResetGroupRowHeader(){GroupRowHeader=State.Unspecified;}
/// <summary>
/// The effective group-header flag. The Join view style forces true. A secondary grouping that is
/// set and differs from the primary grouping also forces true. Otherwise the GroupRowHeader
/// property decides. For example, with ViewStyle General, SecondaryGroupType None and
/// GroupRowHeader Disabled, the result is false. This member requires a non-null Calendar.
/// </summary>
internal bool RealGroupRowHeader{get{if(ViewStyle==ResourceViewStyle.Join)return true;if(this.Calendar.SecondaryGroupType!=GroupType.None){if(this.Calendar.SecondaryGroupType!=this.Calendar.GroupType)return true;}return GroupRowHeader==State.Enabled;}}
/// <summary>
/// No range check is applied here: any value other than -1 is stored as an explicit size. The
/// fallback is 100.
/// </summary>
[Description("The size of the row header."),RefreshProperties(RefreshProperties.Repaint)]public int RowHeaderSize{get{if(rowHeaderSize!=-1)return rowHeaderSize;if(this.Calendar!=null)return this.Calendar.GetCurrentTheme().ResourceViewSettings.RowHeaderSize;return 100;}set{if(rowHeaderSize==value)return;rowHeaderSize=value;OnInternalSettingsChanged(UpdateType.Layout,CellTypeFlags.Item);}}private bool ShouldSerializeRowHeaderSize(){return rowHeaderSize!=-1;}private void ResetRowHeaderSize(){RowHeaderSize=-1;}
/// <summary>
/// Falls back to Enabled; the Join view style overrides it through RealExpandableRows.
/// </summary>
[Description("Specifies whether the rows in the resource view can be collapsed."),RefreshProperties(RefreshProperties.Repaint)]public State ExpandableRows{get{if(expandableRows!=State.Unspecified)return expandableRows;if(this.Calendar!=null)return this.Calendar.GetCurrentTheme().ResourceViewSettings.ExpandableRows;return State.Enabled;}set{if(expandableRows==value)return;expandableRows=value;OnInternalSettingsChanged(UpdateType.Exclusive,CellTypeFlags.Item);}}private bool ShouldSerializeExpandableRows(){return expandableRows!=State.Unspecified;}private void ResetExpandableRows(){ExpandableRows=State.Unspecified;}
/// <summary>
/// The effective flag: the Join view style always disables collapsible rows, whatever
/// ExpandableRows says. Otherwise it is true only when ExpandableRows is Enabled.
/// </summary>
internal bool RealExpandableRows{get{if(ViewStyle==ResourceViewStyle.Join)return false;return ExpandableRows==State.Enabled;}}
/// <summary>
/// Falls back to None, and a change is reported as a Behavior update.
/// </summary>
[Description("Specifies whether and when the active (selected) item should ignore collisions."),RefreshProperties(RefreshProperties.Repaint)]public ItemAction ExpandActiveItemOn{get{if(expandActiveItemOn!=ItemAction.Unspecified)return expandActiveItemOn;if(this.Calendar!=null)return this.Calendar.GetCurrentTheme().ResourceViewSettings.ExpandActiveItemOn;return ItemAction.None;}set{if(expandActiveItemOn==value)return;expandActiveItemOn=value;OnInternalSettingsChanged(UpdateType.Behavior,CellTypeFlags.Item);}}private bool ShouldSerializeExpandActiveItemOn(){return expandActiveItemOn!=ItemAction.Unspecified;}private void ResetExpandActiveItemOn(){ExpandActiveItemOn=ItemAction.Unspecified;}
/// <summary>
/// Falls back to Dotted; a change only needs a Style update.
/// </summary>
[Description("The style of the grid lines."),RefreshProperties(RefreshProperties.Repaint)]public LineStyle GridStyle{get{if(gridStyle!=LineStyle.Unspecified)return gridStyle;if(this.Calendar!=null)return this.Calendar.GetCurrentTheme().ResourceViewSettings.GridStyle;return LineStyle.Dotted;}set{if(gridStyle==value)return;gridStyle=value;OnInternalSettingsChanged(UpdateType.Style,CellTypeFlags.Item);}}private bool ShouldSerializeGridStyle(){return gridStyle!=LineStyle.Unspecified;}private void ResetGridStyle(){GridStyle=LineStyle.Unspecified;}
/// <summary>
/// Same resolution as GridStyle and also falls back to Dotted.
/// </summary>
[Description("The style of the internal grid lines."),RefreshProperties(RefreshProperties.Repaint)]public LineStyle InnerGridStyle{get{if(innerGridStyle!=LineStyle.Unspecified)return innerGridStyle;if(this.Calendar!=null)return this.Calendar.GetCurrentTheme().ResourceViewSettings.InnerGridStyle;return LineStyle.Dotted;}set{if(innerGridStyle==value)return;innerGridStyle=value;OnInternalSettingsChanged(UpdateType.Style,CellTypeFlags.Item);}}private bool ShouldSerializeInnerGridStyle(){return innerGridStyle!=LineStyle.Unspecified;}private void ResetInnerGridStyle(){InnerGridStyle=LineStyle.Unspecified;}
/// <summary>
/// The property shares its name with its enum type, so within the getter,
/// ResourceLengthMethod.Unspecified still names the enum member. The serialization helpers spell
/// out the full type name. The fallback is Exact, and a change is reported as Exclusive.
/// </summary>
[Description("The method used to calculate the length of the resources."),RefreshProperties(RefreshProperties.Repaint)]public ResourceLengthMethod ResourceLengthMethod{get{if(resourceLengthMethod!=ResourceLengthMethod.Unspecified)return resourceLengthMethod;if(this.Calendar!=null)return this.Calendar.GetCurrentTheme().ResourceViewSettings.ResourceLengthMethod;return ResourceLengthMethod.Exact;}set{if(resourceLengthMethod==value)return;resourceLengthMethod=value;OnInternalSettingsChanged(UpdateType.Exclusive,CellTypeFlags.Item);}}private bool ShouldSerializeResourceLengthMethod(){return resourceLengthMethod!=IxvoTran.Scheduling.WinForms.ResourceLengthMethod.Unspecified;}private void ResetResourceLengthMethod(){ResourceLengthMethod=IxvoTran.Scheduling.WinForms.ResourceLengthMethod.Unspecified;}
/// <summary>
/// Minimum 5 unless the -1 sentinel; the fallback is 50. Because it affects resource lengths, a
/// change is reported as Exclusive rather than Layout.
/// </summary>
[Description("The minimum length for resources when the ResourceLengthMethod is set to MinimumFixed."),RefreshProperties(RefreshProperties.Repaint)]public int MinResourceLength{get{if(minResourceLength!=-1)return minResourceLength;if(this.Calendar!=null)return this.Calendar.GetCurrentTheme().ResourceViewSettings.MinResourceLength;return 50;}set{if(value!=-1){if(value<5)ScheduleHelpers.ThrowArgumentOutOfRange(StringResources.GetString(29788),MessageFormatter.Format(StringResources.GetString(29811),new object[]{value,StringResources.GetString(29870),5}));}if(minResourceLength==value)return;minResourceLength=value;OnInternalSettingsChanged(UpdateType.Exclusive,CellTypeFlags.Item);}}private bool ShouldSerializeMinResourceLength(){return minResourceLength!=-1;}private void ResetMinResourceLength(){MinResourceLength=-1;}
/// <summary>
/// At least 1 unless the -1 sentinel; 0 throws. The fallback is 1.
/// </summary>
[Description("The number of rows visible in the view."),RefreshProperties(RefreshProperties.Repaint)]public int VisibleRows{get{if(visibleRows!=-1)return visibleRows;if(this.Calendar!=null)return this.Calendar.GetCurrentTheme().ResourceViewSettings.VisibleRows;return 1;}set{if(value!=-1){if(value<1)ScheduleHelpers.ThrowArgumentOutOfRange(StringResources.GetString(29753),MessageFormatter.Format(StringResources.GetString(29731),new object[]{value,StringResources.GetString(29698),1}));}if(visibleRows==value)return;visibleRows=value;OnInternalSettingsChanged(UpdateType.Layout,CellTypeFlags.Item);}}private bool ShouldSerializeVisibleRows(){return visibleRows!=-1;}private void ResetVisibleRows(){VisibleRows=-1;}
/// <summary>
/// Minimum 10 unless the -1 sentinel; the fallback is 20.
/// </summary>
[Description("The smallest size allowed for resource rows."),RefreshProperties(RefreshProperties.Repaint)]public int MinRowSize{get{if(minRowSize!=-1)return minRowSize;if(this.Calendar!=null)return this.Calendar.GetCurrentTheme().ResourceViewSettings.MinRowSize;return 20;}set{if(value!=-1){if(value<10)ScheduleHelpers.ThrowArgumentOutOfRange(StringResources.GetString(30719),MessageFormatter.Format(StringResources.GetString(30713),new object[]{value,StringResources.GetString(30675),10}));}if(minRowSize==value)return;minRowSize=value;OnInternalSettingsChanged(UpdateType.Layout,CellTypeFlags.Item);}}private bool ShouldSerializeMinRowSize(){return minRowSize!=-1;}private void ResetMinRowSize(){MinRowSize=-1;}
/// <summary>
/// Minimum 5 unless the -1 sentinel; the fallback is 15, and a change is reported as a Style
/// update.
/// </summary>
[Description("The smallest size allowed for resource items."),RefreshProperties(RefreshProperties.Repaint)]public int MinItemSize{get{if(minItemSize!=-1)return minItemSize;if(this.Calendar!=null)return this.Calendar.GetCurrentTheme().ResourceViewSettings.MinItemSize;return 15;}set{if(value!=-1){if(value<5)ScheduleHelpers.ThrowArgumentOutOfRange(StringResources.GetString(30602),MessageFormatter.Format(StringResources.GetString(30651),new object[]{value,StringResources.GetString(30697),5}));}if(minItemSize==value)return;minItemSize=value;OnInternalSettingsChanged(UpdateType.Style,CellTypeFlags.Item);}}private bool ShouldSerializeMinItemSize(){return minItemSize!=-1;}private void ResetMinItemSize(){MinItemSize=-1;}
/// <summary>
/// Any non-negative value or the -1 sentinel is accepted, so 0 is allowed. The fallback is 15, the
/// same as MinItemSize's fallback.
/// </summary>
[Description("The largest size allowed for resource items."),RefreshProperties(RefreshProperties.Repaint)]public int MaxItemSize{get{if(maxItemSize!=-1)return maxItemSize;if(this.Calendar!=null)return this.Calendar.GetCurrentTheme().ResourceViewSettings.MaxItemSize;return 15;}set{if(value!=-1){if(value<0)ScheduleHelpers.ThrowArgumentOutOfRange(StringResources.GetString(30487),MessageFormatter.Format(StringResources.GetString(30972),new object[]{value,StringResources.GetString(30589),0}));}if(maxItemSize==value)return;maxItemSize=value;OnInternalSettingsChanged(UpdateType.Style,CellTypeFlags.Item);}}private bool ShouldSerializeMaxItemSize(){return maxItemSize!=-1;}private void ResetMaxItemSize(){MaxItemSize=-1;}
/// <summary>
/// Together with SnapUnitCount, this gives the snap interval; the fallbacks, Day and 1, mean
/// snapping to whole days.
/// </summary>
[Description("The time unit of the snap value."),RefreshProperties(RefreshProperties.Repaint)]public TimeUnit SnapUnit{get{if(snapUnit!=TimeUnit.Unspecified)return snapUnit;if(this.Calendar!=null)return this.Calendar.GetCurrentTheme().ResourceViewSettings.SnapUnit;return TimeUnit.Day;}set{if(snapUnit==value)return;snapUnit=value;OnInternalSettingsChanged(UpdateType.Behavior,CellTypeFlags.Item);}}private bool ShouldSerializeSnapUnit(){return snapUnit!=TimeUnit.Unspecified;}private void ResetSnapUnit(){SnapUnit=TimeUnit.Unspecified;}
/// <summary>
/// At least 1 unless the -1 sentinel. For example, SnapUnit Hour with a count of 2 describes
/// two-hour steps. The fallback is 1.
/// </summary>
[Description("The snap unit count."),RefreshProperties(RefreshProperties.Repaint)]public int SnapUnitCount{get{if(snapUnitCount!=-1)return snapUnitCount;if(this.Calendar!=null)return this.Calendar.GetCurrentTheme().ResourceViewSettings.SnapUnitCount;return 1;}set{if(value!=-1){if(value<1)ScheduleHelpers.ThrowArgumentOutOfRange(StringResources.GetString(25980),MessageFormatter.Format(StringResources.GetString(25860),new object[]{value,StringResources.GetString(30956),1}));}if(snapUnitCount==value)return;snapUnitCount=value;OnInternalSettingsChanged(UpdateType.Behavior,CellTypeFlags.Item);}}private bool ShouldSerializeSnapUnitCount(){return snapUnitCount!=-1;}private void ResetSnapUnitCount(){SnapUnitCount=-1;}
/// <summary>
/// Falls back to Disabled, so sub ticks are off unless the theme or the caller turns them on.
/// </summary>
[Description("Specifies whether the view displays sub ticks in the bottom timeline."),RefreshProperties(RefreshProperties.Repaint)]public State ShowSubTicks{get{if(showSubTicks!=State.Unspecified)return showSubTicks;if(this.Calendar!=null)return this.Calendar.GetCurrentTheme().ResourceViewSettings.ShowSubTicks;return State.Disabled;}set{if(showSubTicks==value)return;showSubTicks=value;OnInternalSettingsChanged(UpdateType.Style,CellTypeFlags.Item);}}private bool ShouldSerializeShowSubTicks(){return showSubTicks!=State.Unspecified;}private void ResetShowSubTicks(){ShowSubTicks=State.Unspecified;}
/// <summary>
/// Non-negative or the -1 sentinel; 0 is accepted. The fallback is 4.
/// </summary>
[Description("The size of the sub ticks displayed in the bottom timeline."),RefreshProperties(RefreshProperties.Repaint)]public int SubTickSize{get{if(subTickSize!=-1)return subTickSize;if(this.Calendar!=null)return this.Calendar.GetCurrentTheme().ResourceViewSettings.SubTickSize;return 4;}set{if(value!=-1){if(value<0)ScheduleHelpers.ThrowArgumentOutOfRange(StringResources.GetString(25889),MessageFormatter.Format(StringResources.GetString(25899),new object[]{value,StringResources.GetString(25908),0}));}if(subTickSize==value)return;subTickSize=value;OnInternalSettingsChanged(UpdateType.Style,CellTypeFlags.Item);}}private bool ShouldSerializeSubTickSize(){return subTickSize!=-1;}private void ResetSubTickSize(){SubTickSize=-1;}
/// <summary>
/// Falls back to Enabled; a change is reported as a Style update.
/// </summary>
[Description("Specifies whether to display the duration of individual resources."),RefreshProperties(RefreshProperties.Repaint)]public State ShowResourceDuration{get{if(showResourceDuration!=State.Unspecified)return showResourceDuration;if(this.Calendar!=null)return this.Calendar.GetCurrentTheme().ResourceViewSettings.ShowResourceDuration;return State.Enabled;}set{if(showResourceDuration==value)return;showResourceDuration=value;OnInternalSettingsChanged(UpdateType.Style,CellTypeFlags.Item);}}private bool ShouldSerializeShowResourceDuration(){return showResourceDuration!=State.Unspecified;}private void ResetShowResourceDuration(){ShowResourceDuration=State.Unspecified;}
/// <summary>
/// Uses the same name-equals-type pattern as ResourceLengthMethod. The fallback is ItemBounds, and
/// a change is reported as a Behavior update.
/// </summary>
[Description("The method to be used when resizing resources in the view."),RefreshProperties(RefreshProperties.Repaint)]public ResourceResizeMethod ResourceResizeMethod{get{if(resourceResizeMethod!=ResourceResizeMethod.Unspecified)return resourceResizeMethod;if(this.Calendar!=null)return this.Calendar.GetCurrentTheme().ResourceViewSettings.ResourceResizeMethod;return ResourceResizeMethod.ItemBounds;}set{if(resourceResizeMethod==value)return;resourceResizeMethod=value;OnInternalSettingsChanged(UpdateType.Behavior,CellTypeFlags.Item);}}private bool ShouldSerializeResourceResizeMethod(){return resourceResizeMethod!=IxvoTran.Scheduling.WinForms.ResourceResizeMethod.Unspecified;}private void ResetResourceResizeMethod(){ResourceResizeMethod=IxvoTran.Scheduling.WinForms.ResourceResizeMethod.Unspecified;}
/// <summary>
/// Falls back to None, so headers cast no shadow unless the theme or the caller sets one.
/// </summary>
[Description("The style of the shadows cast by headers."),RefreshProperties(RefreshProperties.Repaint)]public ShadowStyle HeaderShadowStyle{get{if(headerShadowStyle!=ShadowStyle.Unspecified)return headerShadowStyle;if(this.Calendar!=null)return this.Calendar.GetCurrentTheme().ResourceViewSettings.HeaderShadowStyle;return ShadowStyle.None;}set{if(headerShadowStyle==value)return;headerShadowStyle=value;OnInternalSettingsChanged(UpdateType.Style,CellTypeFlags.Item);}}private bool ShouldSerializeHeaderShadowStyle(){return headerShadowStyle!=ShadowStyle.Unspecified;}private void ResetHeaderShadowStyle(){HeaderShadowStyle=ShadowStyle.Unspecified;}
/// <summary>
/// Color.Empty marks "unspecified", so Empty cannot be stored as an explicit color. The fallback is
/// black with alpha 100 of 255, a partly transparent shadow.
/// </summary>
[Description("The color of the shadow cast by headers."),RefreshProperties(RefreshProperties.Repaint)]public Color HeaderShadowColor{get{if(!headerShadowColor.Equals(Color.Empty))return headerShadowColor;if(this.Calendar!=null)return this.Calendar.GetCurrentTheme().ResourceViewSettings.HeaderShadowColor;return Color.FromArgb(100,0,0,0);}set{if(headerShadowColor.Equals(value))return;headerShadowColor=value;OnInternalSettingsChanged(UpdateType.Style,CellTypeFlags.Item);}}private bool ShouldSerializeHeaderShadowColor(){return!headerShadowColor.Equals(Color.Empty);}private void ResetHeaderShadowColor(){HeaderShadowColor=Color.Empty;}
/// <summary>
/// Allowed range 1..5 or the -1 sentinel; 0 or 6 throws. The fallback is 3.
/// </summary>
[Description("The offset of the shadows from the headers that cast them."),RefreshProperties(RefreshProperties.Repaint)]public int HeaderShadowOffset{get{if(headerShadowOffset!=-1)return headerShadowOffset;if(this.Calendar!=null)return this.Calendar.GetCurrentTheme().ResourceViewSettings.HeaderShadowOffset;return 3;}set{if(value!=-1){if(value<1||value>5)ScheduleHelpers.ThrowArgumentOutOfRange(StringResources.GetString(25730),MessageFormatter.Format(StringResources.GetString(25740),new object[]{value,StringResources.GetString(25831),1,5}));}if(headerShadowOffset==value)return;headerShadowOffset=value;OnInternalSettingsChanged(UpdateType.Style,CellTypeFlags.Item);}}private bool ShouldSerializeHeaderShadowOffset(){return headerShadowOffset!=-1;}private void ResetHeaderShadowOffset(){HeaderShadowOffset=-1;}
/// <summary>
/// Falls back to Enabled; a change is reported as a Style update.
/// </summary>
[Description("Specifies whether to display padding days."),RefreshProperties(RefreshProperties.Repaint)]public State ShowPaddingDates{get{if(showPaddingDates!=State.Unspecified)return showPaddingDates;if(this.Calendar!=null)return this.Calendar.GetCurrentTheme().ResourceViewSettings.ShowPaddingDates;return State.Enabled;}set{if(showPaddingDates==value)return;showPaddingDates=value;OnInternalSettingsChanged(UpdateType.Style,CellTypeFlags.Item);}}private bool ShouldSerializeShowPaddingDates(){return showPaddingDates!=State.Unspecified;}private void ResetShowPaddingDates(){ShowPaddingDates=State.Unspecified;}
/// <summary>
/// There is no theme fallback: None is both the default and the "not set" state, so ShouldSerialize
/// is true for any other value. The stored value feeds UpdateIsHiding, where None alone does not
/// mark the view as hiding and All turns hiding off.
/// </summary>
[Description("The days of the week that should not be displayed in the view."),RefreshProperties(RefreshProperties.Repaint)]public DaysOfWeek HiddenDays{get{return hiddenDays;}set{if(hiddenDays==value)return;hiddenDays=value;OnInternalSettingsChanged(UpdateType.Exclusive,CellTypeFlags.Item);}}private bool ShouldSerializeHiddenDays(){return hiddenDays!=DaysOfWeek.None;}private void ResetHiddenDays(){HiddenDays=DaysOfWeek.None;}
/// <summary>
/// The raw value is compared against the current end before anything else, so with the end at 10h,
/// setting 10:00 throws. Accepted values are truncated to whole hours and clamped to 0..24. For
/// example, 8:30 is stored as 8h, and -2h passes the check and is stored as 0h. To move the range
/// from 8–12 to 14–18, set the end first (18 &gt; 8), then the start (14 &lt; 18); setting the
/// start first throws because 14 &gt;= 12.
/// </summary>
[Description("The first visible time of displayed days."),RefreshProperties(RefreshProperties.Repaint)]public TimeSpan VisibleStartTime{get{return visibleStartTime;}set{if(value>=visibleEndTime)ScheduleHelpers.ThrowArgumentOutOfRange(StringResources.GetString(24801),MessageFormatter.Format(StringResources.GetString(24811),new object[]{value,StringResources.GetString(25761),StringResources.GetString(25674)}));if(visibleStartTime==value)return;int hours=(int)value.TotalHours;if(hours<0)hours=0;if(hours>24)hours=24;visibleStartTime=TimeSpanFactory.FromHours(hours);OnInternalSettingsChanged(UpdateType.Exclusive,CellTypeFlags.Item);}}private bool ShouldSerializeVisibleStartTime(){return visibleStartTime!=DefaultStartTime;}private void ResetVisibleStartTime(){VisibleStartTime=DefaultStartTime;}
/// <summary>
/// The visible-hours window only matters when the bottom timeline counts hours or minutes. With day
/// or coarser units, the whole day from 0h is used, whatever VisibleStartTime holds.
/// </summary>
internal TimeSpan RealVisibleStartTime{get{if(bottomTimeline.Unit==TimeUnit.Hour||bottomTimeline.Unit==TimeUnit.Minute)return VisibleStartTime;return DefaultStartTime;}}
/// <summary>
/// The check truncates the value to whole hours before comparing it with the start. With the start
/// at 8h, 8:45 becomes 8h and throws, while 9:15 is stored as 9h. Values above 24h are clamped to
/// 24h. The unchanged test compares the raw value with the stored whole-hour value.
/// </summary>
[Description("The last visible time of displayed days."),RefreshProperties(RefreshProperties.Repaint)]public TimeSpan VisibleEndTime{get{return visibleEndTime;}set{if(TimeSpanFactory.FromHours((int)value.TotalHours)<=visibleStartTime)ScheduleHelpers.ThrowArgumentOutOfRange(StringResources.GetString(24593),MessageFormatter.Format(StringResources.GetString(24583),new object[]{value,StringResources.GetString(24664),StringResources.GetString(24674)}));if(visibleEndTime==value)return;int hours=(int)value.TotalHours;if(hours<0)hours=0;if(hours>24)hours=24;visibleEndTime=TimeSpanFactory.FromHours(hours);OnInternalSettingsChanged(UpdateType.Exclusive,CellTypeFlags.Item);}}private bool ShouldSerializeVisibleEndTime(){return visibleEndTime!=DefaultEndTime;}private void ResetVisibleEndTime(){VisibleEndTime=DefaultEndTime;}
/// <summary>
/// There is no theme fallback or validation; 0 is both the default and the "not set" state for
/// serialization.
/// </summary>
[Description("The time offset of the first cell from the origin of the resource view."),RefreshProperties(RefreshProperties.Repaint)]public float CellOffset{get{return cellOffset;}set{if(cellOffset==value)return;cellOffset=value;OnInternalSettingsChanged(UpdateType.Style,CellTypeFlags.Item);}}private bool ShouldSerializeCellOffset(){return cellOffset!=0f;}private void ResetCellOffset(){CellOffset=0f;}
/// <summary>
/// Falls back to Disabled; a change is reported as a Style update.
/// </summary>
[Description("Specifies whether the RowTitleFormat property will be taken into consideration."),RefreshProperties(RefreshProperties.Repaint)]public State EnableRowTitleFormat{get{if(enableRowTitleFormat!=State.Unspecified)return enableRowTitleFormat;if(this.Calendar!=null)return this.Calendar.GetCurrentTheme().ResourceViewSettings.EnableRowTitleFormat;return State.Disabled;}set{if(enableRowTitleFormat==value)return;enableRowTitleFormat=value;OnInternalSettingsChanged(UpdateType.Style,CellTypeFlags.Item);}}private bool ShouldSerializeEnableRowTitleFormat(){return enableRowTitleFormat!=State.Unspecified;}private void ResetEnableRowTitleFormat(){EnableRowTitleFormat=State.Unspecified;}
/// <summary>
/// Falls back to Enabled, and a change is reported as a Behavior update.
/// </summary>
[Description("Specifies whether the users can resize the row headers."),RefreshProperties(RefreshProperties.Repaint)]public State AllowResizeRowHeaders{get{if(allowResizeRowHeaders!=State.Unspecified)return allowResizeRowHeaders;if(this.Calendar!=null)return this.Calendar.GetCurrentTheme().ResourceViewSettings.AllowResizeRowHeaders;return State.Enabled;}set{if(allowResizeRowHeaders==value)return;allowResizeRowHeaders=value;OnInternalSettingsChanged(UpdateType.Behavior,CellTypeFlags.Item);}}private bool ShouldSerializeAllowResizeRowHeaders(){return allowResizeRowHeaders!=State.Unspecified;}private void ResetAllowResizeRowHeaders(){AllowResizeRowHeaders=State.Unspecified;}
/// <summary>
/// The Obsolete attribute with false produces only a compiler warning, so existing callers still
/// build. Otherwise it uses the same resolution as AllowResizeRowHeaders, falling back to Enabled.
/// </summary>
[Description("Specifies whether the users can move the row headers."),RefreshProperties(RefreshProperties.Repaint),Obsolete("AllowMoveRowHeaders is superseded by AllowReorderResources.",false)]public State AllowMoveRowHeaders{get{if(allowMoveRowHeaders!=State.Unspecified)return allowMoveRowHeaders;if(this.Calendar!=null)return this.Calendar.GetCurrentTheme().ResourceViewSettings.AllowMoveRowHeaders;return State.Enabled;}set{if(allowMoveRowHeaders==value)return;allowMoveRowHeaders=value;OnInternalSettingsChanged(UpdateType.Behavior,CellTypeFlags.Item);}}private bool ShouldSerializeAllowMoveRowHeaders(){return allowMoveRowHeaders!=State.Unspecified;}private void ResetAllowMoveRowHeaders(){AllowMoveRowHeaders=State.Unspecified;}
/// <summary>
/// Falls back to Enabled. Because collision handling affects item layout, a change is reported as
/// Exclusive.
/// </summary>
[Description("Specifies whether item collisions processing is enabled."),RefreshProperties(RefreshProperties.Repaint)]public State EnableCollisions{get{if(enableCollisions!=State.Unspecified)return enableCollisions;if(this.Calendar!=null)return this.Calendar.GetCurrentTheme().ResourceViewSettings.EnableCollisions;return State.Enabled;}set{if(enableCollisions==value)return;enableCollisions=value;OnInternalSettingsChanged(UpdateType.Exclusive,CellTypeFlags.Item);}}private bool ShouldSerializeEnableCollisions(){return enableCollisions!=State.Unspecified;}private void ResetEnableCollisions(){EnableCollisions=State.Unspecified;}
/// <summary>
/// null marks "unspecified". Setting a non-null format builds its TemplateFormatter at once.
/// Setting null clears the cache, so RowFormat later builds lazily from whatever RowTitleFormat
/// resolves to: the theme's format, or a string resource when there is no calendar. A theme change
/// clears the same cache in OnThemeChanged.
/// </summary>
[Description("The string used to format and display resource titles in row headers."),RefreshProperties(RefreshProperties.Repaint)]public string RowTitleFormat{get{if(rowTitleFormat!=null)return rowTitleFormat;if(this.Calendar!=null)return this.Calendar.GetCurrentTheme().ResourceViewSettings.RowTitleFormat;return StringResources.GetString(24629);}set{if(rowTitleFormat==value)return;rowTitleFormat=value;if(rowTitleFormat==null)rowFormat=null;else rowFormat=new TemplateFormatter(rowTitleFormat);OnInternalSettingsChanged(UpdateType.Style,CellTypeFlags.Item);}}internal TemplateFormatter RowFormat{get{if(rowFormat==null)rowFormat=new TemplateFormatter(RowTitleFormat);return rowFormat;}}private bool ShouldSerializeRowTitleFormat(){return rowTitleFormat!=null;}private void ResetRowTitleFormat(){RowTitleFormat=null;}
/// <summary>
/// Mirrors RealVisibleStartTime: only hour or minute bottom timelines honor VisibleEndTime;
/// otherwise the full day, ending at 24h, is used.
/// </summary>
internal TimeSpan RealVisibleEndTime{get{if(bottomTimeline.Unit==TimeUnit.Hour||bottomTimeline.Unit==TimeUnit.Minute)return VisibleEndTime;return DefaultEndTime;}}
/// <summary>
/// A cached value, recomputed only by UpdateIsHiding during a change notification; it stays false
/// until the first notification after construction.
/// </summary>
internal bool IsHiding{get{return isHiding;}}
/// <summary>
/// Reads the raw fields, not the theme-resolved values. Hiding can apply only when the bottom
/// timeline unit is Day, Hour or Minute. Day and Hour also require a unit count of 1, while Minute
/// allows any count. Hiding needs some restriction, either hidden days or a visible range other
/// than 0h–24h, and is false when every day is hidden. For example, Hour ×1 with 8h–18h gives true,
/// and the same range with Hour ×2 gives false.
/// </summary>
private void UpdateIsHiding(){TimeUnit unit=bottomTimeline.Unit;int count=bottomTimeline.UnitCount;if(!(unit==TimeUnit.Day||unit==TimeUnit.Hour||unit==TimeUnit.Minute)){isHiding=false;return;}if(unit==TimeUnit.Hour||unit==TimeUnit.Day){if(count!=1){isHiding=false;return;}}if(hiddenDays==DaysOfWeek.None&&visibleStartTime==DefaultStartTime&&visibleEndTime==DefaultEndTime){isHiding=false;return;}if(hiddenDays==DaysOfWeek.All){isHiding=false;return;}isHiding=true;}
/// <summary>
/// This view always lays out horizontally, whatever the other settings hold.
/// </summary>
internal override Orientation Layout{get{return Orientation.Horizontal;}}
/// <summary>
/// Every call returns zero, so for this view, no snap offset is added whatever the date, modifier
/// keys or bounds are.
/// </summary>
internal override TimeSpan GetSnapOffset(DateTime date,Keys modifiers,bool snap,Rectangle bounds,RightToLeft rightToLeft){return TimeSpan.Zero;}
/// <summary>
/// Returns the owned timeline object itself, so changes made through it raise this view's
/// notifications. A kind outside Top, Middle and Bottom yields null.
/// </summary>
internal TimelineSettings GetTimelineSettings(TimelineKind kind){switch(kind){case TimelineKind.Top:return topTimeline;case TimelineKind.Middle:return middleTimeline;case TimelineKind.Bottom:return bottomTimeline;default:return null;}}
/// <summary>
/// Falls back to Disabled. RefreshProperties.None means a change does not ask the property grid to
/// repaint, unlike the other properties here.
/// </summary>
[Description("Specifies whether users are allowed to reorder resource rows via drag and drop."),RefreshProperties(RefreshProperties.None)]public State AllowReorderResources{get{if(allowReorderResources!=State.Unspecified)return allowReorderResources;if(this.Calendar!=null)return this.Calendar.GetCurrentTheme().ResourceViewSettings.AllowReorderResources;return State.Disabled;}set{if(allowReorderResources==value)return;allowReorderResources=value;OnInternalSettingsChanged(UpdateType.Behavior,CellTypeFlags.Item);}}private bool ShouldSerializeAllowReorderResources(){return allowReorderResources!=State.Unspecified;}private void ResetAllowReorderResources(){AllowReorderResources=State.Unspecified;}
/// <summary>
/// Color.Empty is the sentinel, as with HeaderShadowColor; the fallback is black.
/// </summary>
[Description("The color of reorder indicator line."),RefreshProperties(RefreshProperties.Repaint)]public Color ReorderIndicatorColor{get{if(!reorderIndicatorColor.Equals(Color.Empty))return reorderIndicatorColor;if(this.Calendar!=null)return this.Calendar.GetCurrentTheme().ResourceViewSettings.ReorderIndicatorColor;return Color.Black;}set{if(reorderIndicatorColor.Equals(value))return;reorderIndicatorColor=value;OnInternalSettingsChanged(UpdateType.Style,CellTypeFlags.Item);}}private bool ShouldSerializeReorderIndicatorColor(){return!reorderIndicatorColor.Equals(Color.Empty);}private void ResetReorderIndicatorColor(){ReorderIndicatorColor=Color.Empty;}
/// <summary>
/// Negative values other than the -1 sentinel throw; 0 is accepted. The fallback is 1, and a change
/// is reported as a Style update.
/// </summary>
[Description("The width of reorder indicator line."),RefreshProperties(RefreshProperties.Repaint)]public int ReorderIndicatorWidth{get{if(reorderIndicatorWidth!=-1)return reorderIndicatorWidth;if(this.Calendar!=null)return this.Calendar.GetCurrentTheme().ResourceViewSettings.ReorderIndicatorWidth;return 1;}set{if(value!=-1){if(value<0)ScheduleHelpers.ThrowArgumentOutOfRange(StringResources.GetString(25592),MessageFormatter.Format(StringResources.GetString(25570),new object[]{value,StringResources.GetString(25540),5}));}if(reorderIndicatorWidth==value)return;reorderIndicatorWidth=value;OnInternalSettingsChanged(UpdateType.Style,CellTypeFlags.Item);}}private bool ShouldSerializeReorderIndicatorWidth(){return reorderIndicatorWidth!=-1;}private void ResetReorderIndicatorWidth(){ReorderIndicatorWidth=-1;}
/// <summary>
/// Builds a new Pen from the resolved color and width on every call. Pen is IDisposable, so the
/// caller owns the result and must dispose it.
/// </summary>
internal Pen CreateReorderIndicatorPen(){return new Pen(ReorderIndicatorColor,(float)ReorderIndicatorWidth);}
/// <summary>
/// These full-day bounds are the initial visible range, the baseline for serializing and resetting
/// both times, and the "no restriction" range that UpdateIsHiding compares against.
/// </summary>
internal static TimeSpan DefaultStartTime=TimeSpanFactory.FromHours(0L);internal static TimeSpan DefaultEndTime=TimeSpanFactory.FromHours(24L);}}
