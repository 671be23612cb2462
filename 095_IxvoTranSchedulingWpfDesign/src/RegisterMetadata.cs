/*
 * Supplies design-time metadata for the scheduling controls to the WPF visual designer, which asks
 * an IProvideAttributeTable implementation for an attribute table and applies its attributes to
 * the named types while designing. The single property registers the toolbox-visibility attribute
 * for each listed type. Calendar is marked as browsable, and every other listed type is marked as
 * hidden, so the designer offers only the calendar control for placement. The types themselves
 * stay unchanged because the attributes reach them only through this table.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using System.Windows.Controls.Primitives;
using Microsoft.Windows.Design.Features;
using Microsoft.Windows.Design.Metadata;
using Microsoft.Windows.Design.PropertyEditing;
using Microsoft.Windows.Design.Model;
using Microsoft.Windows.Design; 

namespace IxvoTran.Scheduling.Wpf.Design
{
	/// <summary>
	/// The RegisterMetadata class implements the IProvideAttributeTable 
	/// interface by constructing a AttributeTable object that contains all 
	/// the design-time attributes you want to register with the visual 
	/// designer.
	/// </summary>
	
	public class RegisterMetadata : IProvideAttributeTable
	{
		/// <summary>
		/// The table is rebuilt on every read and no instance is cached, so each access returns a
		/// new table holding the same registrations.
		/// </summary>
		public Microsoft.Windows.Design.Metadata.AttributeTable AttributeTable
		{
			get 
			{
				// The builder collects type-to-attribute pairs as they are added, and the designer
				// sees none of them until CreateTable produces the finished table at the end of
				// this getter.
				AttributeTableBuilder builder = new AttributeTableBuilder();
				
				// Calendar is the only type registered with ToolboxBrowsableAttribute.Yes, which
				// makes it the one entry from this assembly that a user can drag from the toolbox
				// onto a design surface.
				builder.AddCustomAttributes(typeof(Calendar), new Attribute[] { 
					Microsoft.Windows.Design.ToolboxBrowsableAttribute.Yes });
				
				// Every registration from here on uses ToolboxBrowsableAttribute.No, so the type
				// can still be used in XAML and rendered by the designer but is never shown as a
				// toolbox item. A new supporting type that should stay out of the toolbox needs a
				// matching line in this run.
				builder.AddCustomAttributes(typeof(CellPresenter), new Attribute[] {
					Microsoft.Windows.Design.ToolboxBrowsableAttribute.No });
				
				builder.AddCustomAttributes(typeof(TimelineHeader), new Attribute[] {
					Microsoft.Windows.Design.ToolboxBrowsableAttribute.No });

				builder.AddCustomAttributes(typeof(CalendarStyle), new Attribute[] {
					Microsoft.Windows.Design.ToolboxBrowsableAttribute.No });

				builder.AddCustomAttributes(typeof(TimetableSettings), new Attribute[] {
					Microsoft.Windows.Design.ToolboxBrowsableAttribute.No });

				builder.AddCustomAttributes(typeof(TimelineControl), new Attribute[] {
					Microsoft.Windows.Design.ToolboxBrowsableAttribute.No });

				builder.AddCustomAttributes(typeof(TimelinePresenter), new Attribute[] {
					Microsoft.Windows.Design.ToolboxBrowsableAttribute.No });

				builder.AddCustomAttributes(typeof(ItemSettings), new Attribute[] {
					Microsoft.Windows.Design.ToolboxBrowsableAttribute.No });

				builder.AddCustomAttributes(typeof(ItemPresenter), new Attribute[] {
					Microsoft.Windows.Design.ToolboxBrowsableAttribute.No });

				builder.AddCustomAttributes(typeof(YearCellPresenter), new Attribute[] {
					Microsoft.Windows.Design.ToolboxBrowsableAttribute.No });

				builder.AddCustomAttributes(typeof(MonthRangeSettings), new Attribute[] {
					Microsoft.Windows.Design.ToolboxBrowsableAttribute.No });

				builder.AddCustomAttributes(typeof(MonthCellPresenter), new Attribute[] {
					Microsoft.Windows.Design.ToolboxBrowsableAttribute.No });

				builder.AddCustomAttributes(typeof(MonthSettings), new Attribute[] {
					Microsoft.Windows.Design.ToolboxBrowsableAttribute.No });

				builder.AddCustomAttributes(typeof(CellSettings), new Attribute[] {
					Microsoft.Windows.Design.ToolboxBrowsableAttribute.No });

				builder.AddCustomAttributes(typeof(CellPresenter), new Attribute[] {
					Microsoft.Windows.Design.ToolboxBrowsableAttribute.No });

				builder.AddCustomAttributes(typeof(WeekRangeSettings), new Attribute[] {
					Microsoft.Windows.Design.ToolboxBrowsableAttribute.No });

				builder.AddCustomAttributes(typeof(ListViewSettings), new Attribute[] {
					Microsoft.Windows.Design.ToolboxBrowsableAttribute.No });

				builder.AddCustomAttributes(typeof(ResourceViewSettings), new Attribute[] {
					Microsoft.Windows.Design.ToolboxBrowsableAttribute.No });

				builder.AddCustomAttributes(typeof(TimelineSettings), new Attribute[] {
					Microsoft.Windows.Design.ToolboxBrowsableAttribute.No });

				builder.AddCustomAttributes(typeof(ScheduleColumnPresenter), new Attribute[] {
					Microsoft.Windows.Design.ToolboxBrowsableAttribute.No });

				builder.AddCustomAttributes(typeof(CalendarCellPresenter), new Attribute[] {
					Microsoft.Windows.Design.ToolboxBrowsableAttribute.No });

				builder.AddCustomAttributes(typeof(ListColumnCellPresenter), new Attribute[] {
					Microsoft.Windows.Design.ToolboxBrowsableAttribute.No });

				builder.AddCustomAttributes(typeof(ResourceRowCellPresenter), new Attribute[] {
					Microsoft.Windows.Design.ToolboxBrowsableAttribute.No });

				builder.AddCustomAttributes(typeof(ExpanderControl), new Attribute[] {
					Microsoft.Windows.Design.ToolboxBrowsableAttribute.No });

				builder.AddCustomAttributes(typeof(ScheduleCellPresenter), new Attribute[] {
					Microsoft.Windows.Design.ToolboxBrowsableAttribute.No });

				builder.AddCustomAttributes(typeof(ListCellPresenter), new Attribute[] {
					Microsoft.Windows.Design.ToolboxBrowsableAttribute.No });
				builder.AddCustomAttributes(typeof(ResourceViewCellPresenter), new Attribute[] {
					Microsoft.Windows.Design.ToolboxBrowsableAttribute.No });
				builder.AddCustomAttributes(typeof(ResourceViewTimeline), new Attribute[] {
					Microsoft.Windows.Design.ToolboxBrowsableAttribute.No });

				builder.AddCustomAttributes(typeof(SideBorders), new Attribute[] {
					Microsoft.Windows.Design.ToolboxBrowsableAttribute.No });
				builder.AddCustomAttributes(typeof(ResourceHeader), new Attribute[] {
					Microsoft.Windows.Design.ToolboxBrowsableAttribute.No });
				builder.AddCustomAttributes(typeof(ResizeBands), new Attribute[] {
					Microsoft.Windows.Design.ToolboxBrowsableAttribute.No });
				builder.AddCustomAttributes(typeof(TimelineHeader), new Attribute[] {
					Microsoft.Windows.Design.ToolboxBrowsableAttribute.No });
				// Every registration has to be added above this call, because the returned table
				// reflects only what the builder held when CreateTable ran.
				return builder.CreateTable();
			}
		}
	}
}
