/*
 * Builds the binder that maps a data source onto the calendar's collections. BuildBindings creates
 * a DataBinder and adds one simple binding per configured data member of dataSourceValue, keeping
 * each in a cachedViewState field. It then sets up each binding that exists: where bound items go,
 * which type or factory makes them, which properties map (the caller's map, or a built-in default
 * list when that map is empty), and which field is the identifier. Last, it links relational
 * properties to other bindings through Tracker. All ten bindings are created before any setup, so
 * a link depends only on whether the target binding exists, not on block order.
 */
using System.ComponentModel;
using System.Collections.Generic;
using IxvoTran.Scheduling.DataBinding;

namespace IxvoTran.Scheduling.WinForms
{
	/// <summary>
	/// Calendar and Scheduling component for the .NET Framework.
	/// </summary>
	public partial class Calendar : System.Windows.Forms.Control, ISupportInitialize
	{
		/// <summary>
		/// Returns a new DataBinder on each call and reassigns all ten cachedViewState fields, so
		/// bindings from a previous call are no longer held by these fields. The loading flag goes
		/// only to the DataBinder constructor and does not change the setup done here.
		/// </summary>
		private DataBinder BuildBindings(bool loading)
		{
			// The binder is made first because every AddSimpleBinding call below registers on it,
			// and the same instance is returned at the end.
			DataBinder binder = new DataBinder(loading);
			// Every binding is created here, before any setup block runs, so the null checks and
			// Tracker links further down see the final set of bindings. When AddSimpleBinding
			// returns null for a member, the matching block is skipped and every Tracker that
			// would point at that binding is left unset. Each call pairs dataSourceValue with a
			// different member field, so all bindings read the same source.
			this.cachedViewState7 = binder.AddSimpleBinding(this.dataSourceValue,
        this.locationMember);
			this.cachedViewState8 = binder.AddSimpleBinding(this.dataSourceValue,
        this.categoryMember);
			this.cachedViewState6 = binder.AddSimpleBinding(this.dataSourceValue,
        this.contactMember);
			this.cachedViewState2 = binder.AddSimpleBinding(this.dataSourceValue,
        this.endDateMember);
			this.cachedViewState3 = binder.AddSimpleBinding(this.dataSourceValue,
        this.contactsDataMember);
			this.cachedViewState4 = binder.AddSimpleBinding(this.dataSourceValue,
        this.descriptionMember);
			this.cachedViewState5 = binder.AddSimpleBinding(this.dataSourceValue,
        this.resourceMember);
			this.cachedViewState1 = binder.AddSimpleBinding(this.dataSourceValue,
        this.itemsDataMember);
			this.cachedViewState9 =
        binder.AddSimpleBinding(this.dataSourceValue, this.recurrenceExceptionsDataMember);
			this.cachedViewState10 = binder.AddSimpleBinding(this.dataSourceValue,
        this.recurrencesDataMember);

			// One out variable is reused by every TryGetValue lookup in the method. Each lookup
			// overwrites it, and it is only read inside the branch whose lookup just succeeded.
			DataBinding.BoundProperty property;
			// Configures cachedViewState7: its items go into the collection from CollectItemStyles
			// and are created as Style. It has no relational properties itself, but the items
			// binding (cachedViewState1) points four of its properties at it.
			if (this.cachedViewState7 != null)
			{
				this.cachedViewState7.DestinationItems = this.CollectItemStyles();
				this.cachedViewState7.SetItemType(typeof(Style));
				// An empty locationProperties map means the caller supplied no mapping, so the
				// built-in default list is used. Any non-empty map replaces the defaults entirely
				// and is never merged with them.
				if (this.locationProperties.Count == 0)
				{
					// The default list for this binding has 35 entries, all PropertyType.Value.
					// The first entry is the identifier: its two arguments come from different
					// resource keys (27053 and 27049), while every other entry passes the same key
					// twice.
					List<DataBinding.BoundProperty> tempBinding =
            new List<DataBinding.BoundProperty>();
					tempBinding.Add(new DataBinding.BoundProperty(StringResources.GetString(27053),
            StringResources.GetString(27049), PropertyType.Value));
					tempBinding.Add(new DataBinding.BoundProperty(StringResources.GetString(26964),
            StringResources.GetString(26964), PropertyType.Value));
					tempBinding.Add(new DataBinding.BoundProperty(StringResources.GetString(26975),
            StringResources.GetString(26975), PropertyType.Value));
					tempBinding.Add(new DataBinding.BoundProperty(StringResources.GetString(26949),
            StringResources.GetString(26949), PropertyType.Value));
					tempBinding.Add(new DataBinding.BoundProperty(StringResources.GetString(26999),
            StringResources.GetString(26999), PropertyType.Value));
					tempBinding.Add(new DataBinding.BoundProperty(StringResources.GetString(26937),
            StringResources.GetString(26937), PropertyType.Value));
					tempBinding.Add(new DataBinding.BoundProperty(StringResources.GetString(26843),
            StringResources.GetString(26843), PropertyType.Value));
					tempBinding.Add(new DataBinding.BoundProperty(StringResources.GetString(26875),
            StringResources.GetString(26875), PropertyType.Value));
					tempBinding.Add(new DataBinding.BoundProperty(StringResources.GetString(26765),
            StringResources.GetString(26765), PropertyType.Value));
					tempBinding.Add(new DataBinding.BoundProperty(StringResources.GetString(26713),
            StringResources.GetString(26713), PropertyType.Value));
					tempBinding.Add(new DataBinding.BoundProperty(StringResources.GetString(26747),
            StringResources.GetString(26747), PropertyType.Value));
					tempBinding.Add(new DataBinding.BoundProperty(StringResources.GetString(26730),
            StringResources.GetString(26730), PropertyType.Value));
					tempBinding.Add(new DataBinding.BoundProperty(StringResources.GetString(26649),
            StringResources.GetString(26649), PropertyType.Value));
					tempBinding.Add(new DataBinding.BoundProperty(StringResources.GetString(26672),
            StringResources.GetString(26672), PropertyType.Value));
					tempBinding.Add(new DataBinding.BoundProperty(StringResources.GetString(27607),
            StringResources.GetString(27607), PropertyType.Value));
					tempBinding.Add(new DataBinding.BoundProperty(StringResources.GetString(27623),
            StringResources.GetString(27623), PropertyType.Value));
					tempBinding.Add(new DataBinding.BoundProperty(StringResources.GetString(27540),
            StringResources.GetString(27540), PropertyType.Value));
					tempBinding.Add(new DataBinding.BoundProperty(StringResources.GetString(27531),
            StringResources.GetString(27531), PropertyType.Value));
					tempBinding.Add(new DataBinding.BoundProperty(StringResources.GetString(27558),
            StringResources.GetString(27558), PropertyType.Value));
					tempBinding.Add(new DataBinding.BoundProperty(StringResources.GetString(27480),
            StringResources.GetString(27480), PropertyType.Value));
					tempBinding.Add(new DataBinding.BoundProperty(StringResources.GetString(27506),
            StringResources.GetString(27506), PropertyType.Value));
					tempBinding.Add(new DataBinding.BoundProperty(StringResources.GetString(27500),
            StringResources.GetString(27500), PropertyType.Value));
					tempBinding.Add(new DataBinding.BoundProperty(StringResources.GetString(27396),
            StringResources.GetString(27396), PropertyType.Value));
					tempBinding.Add(new DataBinding.BoundProperty(StringResources.GetString(27452),
            StringResources.GetString(27452), PropertyType.Value));
					tempBinding.Add(new DataBinding.BoundProperty(StringResources.GetString(27349),
            StringResources.GetString(27349), PropertyType.Value));
					tempBinding.Add(new DataBinding.BoundProperty(StringResources.GetString(27342),
            StringResources.GetString(27342), PropertyType.Value));
					tempBinding.Add(new DataBinding.BoundProperty(StringResources.GetString(27386),
            StringResources.GetString(27386), PropertyType.Value));
					tempBinding.Add(new DataBinding.BoundProperty(StringResources.GetString(27374),
            StringResources.GetString(27374), PropertyType.Value));
					tempBinding.Add(new DataBinding.BoundProperty(StringResources.GetString(27368),
            StringResources.GetString(27368), PropertyType.Value));
					tempBinding.Add(new DataBinding.BoundProperty(StringResources.GetString(27293),
            StringResources.GetString(27293), PropertyType.Value));
					tempBinding.Add(new DataBinding.BoundProperty(StringResources.GetString(27275),
            StringResources.GetString(27275), PropertyType.Value));
					tempBinding.Add(new DataBinding.BoundProperty(StringResources.GetString(27324),
            StringResources.GetString(27324), PropertyType.Value));
					tempBinding.Add(new DataBinding.BoundProperty(StringResources.GetString(27307),
            StringResources.GetString(27307), PropertyType.Value));
					tempBinding.Add(new DataBinding.BoundProperty(StringResources.GetString(27228),
            StringResources.GetString(27228), PropertyType.Value));
					tempBinding.Add(new DataBinding.BoundProperty(StringResources.GetString(27212),
            StringResources.GetString(27212), PropertyType.Value));
					// The identifier field is set from the first-argument key of the identifier
					// entry (27053), so IdField and that entry stay in step. A custom map instead
					// brings its own IdField.
					this.cachedViewState7.AddSimpleBindings(tempBinding);
					this.cachedViewState7.IdField = StringResources.GetString(27053);
				}
				else
				{
					// With a custom map, both the property set and the identifier come from
					// locationProperties, so the map must name its own IdField for items to be
					// matched.
					this.cachedViewState7.AddSimpleBindings(this.locationProperties);
					this.cachedViewState7.IdField = this.locationProperties.IdField;
				}
			}

			// Configures cachedViewState8 for CustomBrushes items in the collection from
			// CollectCustomBrushes. Its default list has 3 Value entries. This binding is the
			// Tracker target for the 38254 property of four other bindings.
			if (this.cachedViewState8 != null)
			{
				this.cachedViewState8.DestinationItems = this.CollectCustomBrushes();
				this.cachedViewState8.SetItemType(typeof(CustomBrushes));
				// Same rule as the other blocks: defaults apply only when categoryProperties has
				// no entries.
				if (this.categoryProperties.Count == 0)
				{
					List<DataBinding.BoundProperty> tempBinding =
            new List<DataBinding.BoundProperty>();
					tempBinding.Add(new DataBinding.BoundProperty(StringResources.GetString(27053),
            StringResources.GetString(27049), PropertyType.Value));
					tempBinding.Add(new DataBinding.BoundProperty(StringResources.GetString(27262),
            StringResources.GetString(27262), PropertyType.Value));
					tempBinding.Add(new DataBinding.BoundProperty(StringResources.GetString(27233),
            StringResources.GetString(27233), PropertyType.Value));
					this.cachedViewState8.AddSimpleBindings(tempBinding);
					this.cachedViewState8.IdField = StringResources.GetString(27053);
				}
				else
				{
					this.cachedViewState8.AddSimpleBindings(this.categoryProperties);
					this.cachedViewState8.IdField = this.categoryProperties.IdField;
				}
			}

			// Configures cachedViewState6 for Reminder items in the collection from
			// CollectReminders, with 5 default Value entries. The 38002 property of
			// cachedViewState2 and of cachedViewState1 point at it.
			if (this.cachedViewState6 != null)
			{
				this.cachedViewState6.DestinationItems = this.CollectReminders();
				this.cachedViewState6.SetItemType(typeof(Reminder));
				// Defaults apply only when contactProperties is empty. A non-empty map supplies
				// both the properties and IdField.
				if (this.contactProperties.Count == 0)
				{
					List<DataBinding.BoundProperty> tempBinding =
            new List<DataBinding.BoundProperty>();
					tempBinding.Add(new DataBinding.BoundProperty(StringResources.GetString(27053),
            StringResources.GetString(27049), PropertyType.Value));
					tempBinding.Add(new DataBinding.BoundProperty(StringResources.GetString(27161),
            StringResources.GetString(27161), PropertyType.Value));
					tempBinding.Add(new DataBinding.BoundProperty(StringResources.GetString(27144),
            StringResources.GetString(27144), PropertyType.Value));
					tempBinding.Add(new DataBinding.BoundProperty(StringResources.GetString(38365),
            StringResources.GetString(38365), PropertyType.Value));
					tempBinding.Add(new DataBinding.BoundProperty(StringResources.GetString(38350),
            StringResources.GetString(38350), PropertyType.Value));
					this.cachedViewState6.AddSimpleBindings(tempBinding);
					this.cachedViewState6.IdField = StringResources.GetString(27053);
				}
				else
				{
					this.cachedViewState6.AddSimpleBindings(this.contactProperties);
					this.cachedViewState6.IdField = this.contactProperties.IdField;
				}
			}

			// Configures cachedViewState2 to fill activeSchedule.Tasks with Task items. Its
			// 20-entry default list has two ManyToOne entries (38254 and 38002), and those are the
			// two properties linked after the map is chosen.
			if (this.cachedViewState2 != null)
			{
				this.cachedViewState2.DestinationItems = this.activeSchedule.Tasks;
				this.cachedViewState2.SetItemType(typeof(Task));
				if (this.endDateProperties.Count == 0)
				{
					List<DataBinding.BoundProperty> tempBinding =
            new List<DataBinding.BoundProperty>();
					tempBinding.Add(new DataBinding.BoundProperty(StringResources.GetString(27053),
            StringResources.GetString(27049), PropertyType.Value));
					tempBinding.Add(new DataBinding.BoundProperty(StringResources.GetString(38312),
            StringResources.GetString(38312), PropertyType.Value));
					tempBinding.Add(new DataBinding.BoundProperty(StringResources.GetString(38232),
            StringResources.GetString(38232), PropertyType.Value));
					tempBinding.Add(new DataBinding.BoundProperty(StringResources.GetString(38217),
            StringResources.GetString(38217), PropertyType.Value));
					tempBinding.Add(new DataBinding.BoundProperty(StringResources.GetString(38271),
            StringResources.GetString(38271), PropertyType.Value));
					// ManyToOne marks a property that refers to an item owned by another binding.
					// It is only resolved through another binding if a Tracker is assigned below.
					tempBinding.Add(new DataBinding.BoundProperty(StringResources.GetString(38254),
            StringResources.GetString(38254), PropertyType.ManyToOne));
					tempBinding.Add(new DataBinding.BoundProperty(StringResources.GetString(38149),
            StringResources.GetString(38149), PropertyType.Value));
					tempBinding.Add(new DataBinding.BoundProperty(StringResources.GetString(38196),
            StringResources.GetString(38196), PropertyType.Value));
					tempBinding.Add(new DataBinding.BoundProperty(StringResources.GetString(38181),
            StringResources.GetString(38181), PropertyType.Value));
					tempBinding.Add(new DataBinding.BoundProperty(StringResources.GetString(38143),
            StringResources.GetString(38143), PropertyType.Value));
					tempBinding.Add(new DataBinding.BoundProperty(StringResources.GetString(38125),
            StringResources.GetString(38125), PropertyType.Value));
					tempBinding.Add(new DataBinding.BoundProperty(StringResources.GetString(27368),
            StringResources.GetString(27368), PropertyType.Value));
					tempBinding.Add(new DataBinding.BoundProperty(StringResources.GetString(38043),
            StringResources.GetString(38043), PropertyType.Value));
					tempBinding.Add(new DataBinding.BoundProperty(StringResources.GetString(38016),
            StringResources.GetString(38016), PropertyType.Value));
					tempBinding.Add(new DataBinding.BoundProperty(StringResources.GetString(38055),
            StringResources.GetString(38055), PropertyType.Value));
					tempBinding.Add(new DataBinding.BoundProperty(StringResources.GetString(38002),
            StringResources.GetString(38002), PropertyType.ManyToOne));
					tempBinding.Add(new DataBinding.BoundProperty(StringResources.GetString(37993),
            StringResources.GetString(37993), PropertyType.Value));
					tempBinding.Add(new DataBinding.BoundProperty(StringResources.GetString(37900),
            StringResources.GetString(37900), PropertyType.Value));
					tempBinding.Add(new DataBinding.BoundProperty(StringResources.GetString(37924),
            StringResources.GetString(37924), PropertyType.Value));
					tempBinding.Add(new DataBinding.BoundProperty(StringResources.GetString(38855),
            StringResources.GetString(38855), PropertyType.Value));
					this.cachedViewState2.AddSimpleBindings(tempBinding);
					this.cachedViewState2.IdField = StringResources.GetString(27053);
				}
				else
				{
					this.cachedViewState2.AddSimpleBindings(this.endDateProperties);
					this.cachedViewState2.IdField = this.endDateProperties.IdField;
				}
				// The links are looked up in Properties after AddSimpleBindings, so they work for
				// the default list and for a custom map alike. If a custom map has no 38254 or
				// 38002 entry, TryGetValue fails and no Tracker is set. For example, with the
				// defaults, 38254 is found and its Tracker becomes cachedViewState8.
				if (this.cachedViewState8 != null &&
          this.cachedViewState2.Properties.TryGetValue(StringResources.GetString(
            38254), out property)) {
					property.Tracker = this.cachedViewState8; }
				if (this.cachedViewState6 != null &&
          this.cachedViewState2.Properties.TryGetValue(
            StringResources.GetString(38002), out property)) {
					property.Tracker = this.cachedViewState6; }
			}

			// Configures cachedViewState3 to fill activeSchedule.Contacts with Contact items. It
			// has 11 default entries, with one ManyToOne (38254).
			if (this.cachedViewState3 != null)
			{
				this.cachedViewState3.DestinationItems = this.activeSchedule.Contacts;
				this.cachedViewState3.SetItemType(typeof(Contact));
				// contactsPropertyMap decides between defaults and a custom map, just as the other
				// property maps do for their bindings.
				if (this.contactsPropertyMap.Count == 0)
				{
					List<DataBinding.BoundProperty> tempBinding =
            new List<DataBinding.BoundProperty>();
					tempBinding.Add(new DataBinding.BoundProperty(StringResources.GetString(27053),
            StringResources.GetString(27049), PropertyType.Value));
					tempBinding.Add(new DataBinding.BoundProperty(StringResources.GetString(37772),
            StringResources.GetString(37772), PropertyType.Value));
					tempBinding.Add(new DataBinding.BoundProperty(StringResources.GetString(38254),
            StringResources.GetString(38254), PropertyType.ManyToOne));
					tempBinding.Add(new DataBinding.BoundProperty(StringResources.GetString(37451),
            StringResources.GetString(37451), PropertyType.Value));
					tempBinding.Add(new DataBinding.BoundProperty(StringResources.GetString(40437),
            StringResources.GetString(40437), PropertyType.Value));
					tempBinding.Add(new DataBinding.BoundProperty(StringResources.GetString(38125),
            StringResources.GetString(38125), PropertyType.Value));
					tempBinding.Add(new DataBinding.BoundProperty(StringResources.GetString(40320),
            StringResources.GetString(40320), PropertyType.Value));
					tempBinding.Add(new DataBinding.BoundProperty(StringResources.GetString(40279),
            StringResources.GetString(40279), PropertyType.Value));
					tempBinding.Add(new DataBinding.BoundProperty(StringResources.GetString(38043),
            StringResources.GetString(38043), PropertyType.Value));
					tempBinding.Add(new DataBinding.BoundProperty(StringResources.GetString(40128),
            StringResources.GetString(40128), PropertyType.Value));
					tempBinding.Add(new DataBinding.BoundProperty(StringResources.GetString(38855),
            StringResources.GetString(38855), PropertyType.Value));
					this.cachedViewState3.AddSimpleBindings(tempBinding);
					this.cachedViewState3.IdField = StringResources.GetString(27053);
				}
				else
				{
					this.cachedViewState3.AddSimpleBindings(this.contactsPropertyMap);
					this.cachedViewState3.IdField = this.contactsPropertyMap.IdField;
				}
				// Links the 38254 property to cachedViewState8. The same key is linked the same
				// way in the Task, Location and Resource blocks.
				if (this.cachedViewState8 != null &&
          this.cachedViewState3.Properties.TryGetValue(
            StringResources.GetString(38254), out property)) {
					property.Tracker = this.cachedViewState8; }
			}

			// Configures cachedViewState4 to fill activeSchedule.Locations with Location items. It
			// has 10 default entries, with one ManyToOne (38254).
			if (this.cachedViewState4 != null)
			{
				this.cachedViewState4.DestinationItems = this.activeSchedule.Locations;
				this.cachedViewState4.SetItemType(typeof(Location));
				if (this.descriptionProperties.Count == 0)
				{
					List<DataBinding.BoundProperty> tempBinding =
            new List<DataBinding.BoundProperty>();
					tempBinding.Add(new DataBinding.BoundProperty(StringResources.GetString(27053),
            StringResources.GetString(27049), PropertyType.Value));
					tempBinding.Add(new DataBinding.BoundProperty(StringResources.GetString(37772),
            StringResources.GetString(37772), PropertyType.Value));
					tempBinding.Add(new DataBinding.BoundProperty(StringResources.GetString(40031),
            StringResources.GetString(40031), PropertyType.Value));
					tempBinding.Add(new DataBinding.BoundProperty(StringResources.GetString(38254),
            StringResources.GetString(38254), PropertyType.ManyToOne));
					tempBinding.Add(new DataBinding.BoundProperty(StringResources.GetString(39954),
            StringResources.GetString(39954), PropertyType.Value));
					tempBinding.Add(new DataBinding.BoundProperty(StringResources.GetString(38125),
            StringResources.GetString(38125), PropertyType.Value));
					tempBinding.Add(new DataBinding.BoundProperty(StringResources.GetString(38043),
            StringResources.GetString(38043), PropertyType.Value));
					tempBinding.Add(new DataBinding.BoundProperty(StringResources.GetString(40904),
            StringResources.GetString(40904), PropertyType.Value));
					tempBinding.Add(new DataBinding.BoundProperty(StringResources.GetString(38855),
            StringResources.GetString(38855), PropertyType.Value));
					tempBinding.Add(new DataBinding.BoundProperty(StringResources.GetString(40946),
            StringResources.GetString(40946), PropertyType.Value));
					this.cachedViewState4.AddSimpleBindings(tempBinding);
					this.cachedViewState4.IdField = StringResources.GetString(27053);
				}
				else
				{
					this.cachedViewState4.AddSimpleBindings(this.descriptionProperties);
					this.cachedViewState4.IdField = this.descriptionProperties.IdField;
				}
				// Only done when cachedViewState8 exists. Otherwise the 38254 property stays
				// without a Tracker.
				if (this.cachedViewState8 != null &&
          this.cachedViewState4.Properties.TryGetValue(
            StringResources.GetString(38254), out property)) {
					property.Tracker = this.cachedViewState8; }
			}

			// Configures cachedViewState5 to fill activeSchedule.Resources with Resource items.
			// Its 5 default entries include one ManyToOne (38254).
			if (this.cachedViewState5 != null)
			{
				this.cachedViewState5.DestinationItems = this.activeSchedule.Resources;
				this.cachedViewState5.SetItemType(typeof(Resource));
				if (this.resourceProperties.Count == 0)
				{
					List<DataBinding.BoundProperty> tempBinding =
            new List<DataBinding.BoundProperty>();
					tempBinding.Add(new DataBinding.BoundProperty(StringResources.GetString(27053),
            StringResources.GetString(27049), PropertyType.Value));
					tempBinding.Add(new DataBinding.BoundProperty(StringResources.GetString(38254),
            StringResources.GetString(38254), PropertyType.ManyToOne));
					tempBinding.Add(new DataBinding.BoundProperty(StringResources.GetString(38125),
            StringResources.GetString(38125), PropertyType.Value));
					tempBinding.Add(new DataBinding.BoundProperty(StringResources.GetString(38043),
            StringResources.GetString(38043), PropertyType.Value));
					tempBinding.Add(new DataBinding.BoundProperty(StringResources.GetString(38855),
            StringResources.GetString(38855), PropertyType.Value));
					this.cachedViewState5.AddSimpleBindings(tempBinding);
					this.cachedViewState5.IdField = StringResources.GetString(27053);
				}
				else
				{
					this.cachedViewState5.AddSimpleBindings(this.resourceProperties);
					this.cachedViewState5.IdField = this.resourceProperties.IdField;
				}
				// Links the resource binding's 38254 property to cachedViewState8, like the blocks
				// before it.
				if (this.cachedViewState8 != null &&
          this.cachedViewState5.Properties.TryGetValue(
            StringResources.GetString(38254), out property)) {
					property.Tracker = this.cachedViewState8; }
			}

			// Configures cachedViewState1, whose items go into the collection from
			// BuildItemsWithExceptions. This binding links to six other bindings, and two bindings
			// (cachedViewState9 and cachedViewState10) link back to it.
			if (this.cachedViewState1 != null)
			{
				this.cachedViewState1.DestinationItems = this.BuildItemsWithExceptions();
				// The item type comes from itemsPropertyMap even when that map has no properties.
				// For example, if DestinationItemType is null the binder creates Appointment
				// items; if it is set, that type is used with either the default list or the
				// custom properties.
				if (this.itemsPropertyMap.DestinationItemType == null)
        {
					this.cachedViewState1.SetItemType(typeof(Appointment)); }
				else {
					this.cachedViewState1.SetItemType(this.itemsPropertyMap.DestinationItemType); }
				// The default list has 25 entries: 16 Value, 7 ManyToOne and 2 ManyToMany. Each
				// relational entry is matched by one of the nine Tracker lookups after the map is
				// applied.
				if (this.itemsPropertyMap.Count == 0)
				{
					List<DataBinding.BoundProperty> tempBinding =
            new List<DataBinding.BoundProperty>();
					tempBinding.Add(new DataBinding.BoundProperty(StringResources.GetString(
            27053), StringResources.GetString(27049), PropertyType.Value));
					tempBinding.Add(new DataBinding.BoundProperty(StringResources.GetString(40841),
            StringResources.GetString(40841), PropertyType.Value));
					// ManyToMany entries use a different constructor form: an empty first
					// argument, the lookup key as the second, and a fourth argument from another
					// resource key. The later lookup uses the second-argument key (39185 here,
					// 39577 for the other one).
					tempBinding.Add(new DataBinding.BoundProperty(string.Empty,
            StringResources.GetString(39185), PropertyType.ManyToMany,
            StringResources.GetString(39179)));
					tempBinding.Add(new DataBinding.BoundProperty(StringResources.GetString(39202),
            StringResources.GetString(39202), PropertyType.Value));
					tempBinding.Add(new DataBinding.BoundProperty(StringResources.GetString(39111),
            StringResources.GetString(39111), PropertyType.Value));
					tempBinding.Add(new DataBinding.BoundProperty(StringResources.GetString(39160),
            StringResources.GetString(39160), PropertyType.Value));
					tempBinding.Add(new DataBinding.BoundProperty(StringResources.GetString(38125),
            StringResources.GetString(38125), PropertyType.Value));
					tempBinding.Add(new DataBinding.BoundProperty(StringResources.GetString(39048),
            StringResources.GetString(39048), PropertyType.ManyToOne));
					tempBinding.Add(new DataBinding.BoundProperty(StringResources.GetString(39083),
            StringResources.GetString(39083), PropertyType.Value));
					tempBinding.Add(new DataBinding.BoundProperty(StringResources.GetString(39885),
            StringResources.GetString(39885), PropertyType.Value));
					tempBinding.Add(new DataBinding.BoundProperty(StringResources.GetString(38016),
            StringResources.GetString(38016), PropertyType.Value));
					tempBinding.Add(new DataBinding.BoundProperty(StringResources.GetString(39749),
            StringResources.GetString(39749), PropertyType.Value));
					tempBinding.Add(new DataBinding.BoundProperty(StringResources.GetString(38002),
            StringResources.GetString(38002), PropertyType.ManyToOne));
					tempBinding.Add(new DataBinding.BoundProperty(string.Empty,
            StringResources.GetString(39577), PropertyType.ManyToMany,
            StringResources.GetString(39601)));
					tempBinding.Add(new DataBinding.BoundProperty(StringResources.GetString(39587),
            StringResources.GetString(39587), PropertyType.ManyToOne));
					tempBinding.Add(new DataBinding.BoundProperty(StringResources.GetString(39512),
            StringResources.GetString(39512), PropertyType.Value));
					tempBinding.Add(new DataBinding.BoundProperty(StringResources.GetString(39537),
            StringResources.GetString(39537), PropertyType.ManyToOne));
					tempBinding.Add(new DataBinding.BoundProperty(StringResources.GetString(38855),
            StringResources.GetString(38855), PropertyType.Value));
					tempBinding.Add(new DataBinding.BoundProperty(StringResources.GetString(39453),
            StringResources.GetString(39453), PropertyType.ManyToOne));
					tempBinding.Add(new DataBinding.BoundProperty(StringResources.GetString(34252),
            StringResources.GetString(34252), PropertyType.Value));
					tempBinding.Add(new DataBinding.BoundProperty(StringResources.GetString(34348),
            StringResources.GetString(34348), PropertyType.ManyToOne));
					tempBinding.Add(new DataBinding.BoundProperty(StringResources.GetString(33229),
            StringResources.GetString(33229), PropertyType.ManyToOne));
					tempBinding.Add(new DataBinding.BoundProperty(StringResources.GetString(33175),
            StringResources.GetString(33175), PropertyType.Value));
					tempBinding.Add(new DataBinding.BoundProperty(StringResources.GetString(33206),
            StringResources.GetString(33206), PropertyType.Value));
					tempBinding.Add(new DataBinding.BoundProperty(StringResources.GetString(32920),
            StringResources.GetString(32920), PropertyType.Value));
					this.cachedViewState1.AddSimpleBindings(tempBinding);
					this.cachedViewState1.IdField = StringResources.GetString(27053);
				}
				else
				{
					this.cachedViewState1.AddSimpleBindings(this.itemsPropertyMap);
					this.cachedViewState1.IdField = this.itemsPropertyMap.IdField;
				}
				// Nine lookups point relational item properties at their bindings: 39185 to
				// cachedViewState3, 39048 to cachedViewState4, 39577 to cachedViewState5, 39453 to
				// cachedViewState2, 38002 to cachedViewState6, and 39587, 39537, 34348 and 33229
				// all to cachedViewState7. Each link is independent, so a missing binding or key
				// skips only that one link.
				if (this.cachedViewState3 != null &&
          this.cachedViewState1.Properties.TryGetValue(
            StringResources.GetString(39185), out property)) {
					property.Tracker = this.cachedViewState3; }
				if (this.cachedViewState4 != null &&
          this.cachedViewState1.Properties.TryGetValue(
            StringResources.GetString(39048), out property)) {
					property.Tracker = this.cachedViewState4; }
				if (this.cachedViewState5 != null &&
          this.cachedViewState1.Properties.TryGetValue(
            StringResources.GetString(39577), out property)) {
					property.Tracker = this.cachedViewState5; }
				if (this.cachedViewState2 != null &&
          this.cachedViewState1.Properties.TryGetValue(StringResources.GetString(39453),
              out property)) {
					property.Tracker = this.cachedViewState2; }
				if (this.cachedViewState7 != null &&
          this.cachedViewState1.Properties.TryGetValue(StringResources.GetString(39587),
              out property)) {
					property.Tracker = this.cachedViewState7; }
				if (this.cachedViewState7 != null &&
          this.cachedViewState1.Properties.TryGetValue(StringResources.GetString(39537),
              out property)) {
					property.Tracker = this.cachedViewState7; }
				if (this.cachedViewState6 != null &&
          this.cachedViewState1.Properties.TryGetValue(StringResources.GetString(38002),
              out property)) {
					property.Tracker = this.cachedViewState6; }
				if (this.cachedViewState7 != null &&
          this.cachedViewState1.Properties.TryGetValue(StringResources.GetString(34348),
              out property)) {
					property.Tracker = this.cachedViewState7; }
				if (this.cachedViewState7 != null &&
          this.cachedViewState1.Properties.TryGetValue(StringResources.GetString(33229),
              out property)) {
					property.Tracker = this.cachedViewState7; }
			}

			// Configures cachedViewState9 for the collection from CollectRecurrenceExceptions.
			// This is the only binding in the method that gets an item factory instead of an item
			// type.
			if (this.cachedViewState9 != null)
			{
				this.cachedViewState9.DestinationItems = this.CollectRecurrenceExceptions();
				// Items for this binding are made by a RecurrenceExceptionFactory instance rather
				// than from a type passed to SetItemType.
				this.cachedViewState9.SetItemFactory(new RecurrenceExceptionFactory());
				// The 4-entry default list includes one ManyToOne (32790), which is linked back to
				// the items binding below.
				if (this.recurrenceExceptionsPropertyMap.Count == 0)
				{
					List<DataBinding.BoundProperty> tempBinding =
            new List<DataBinding.BoundProperty>();
					tempBinding.Add(new DataBinding.BoundProperty(StringResources.GetString(27053),
            StringResources.GetString(27049), PropertyType.Value));
					tempBinding.Add(new DataBinding.BoundProperty(StringResources.GetString(32790),
            StringResources.GetString(32790), PropertyType.ManyToOne));
					tempBinding.Add(new DataBinding.BoundProperty(StringResources.GetString(32822),
            StringResources.GetString(32822), PropertyType.Value));
					tempBinding.Add(new DataBinding.BoundProperty(StringResources.GetString(32815),
            StringResources.GetString(32815), PropertyType.Value));
					this.cachedViewState9.AddSimpleBindings(tempBinding);
					this.cachedViewState9.IdField = StringResources.GetString(27053);
				}
				else
				{
					this.cachedViewState9.AddSimpleBindings(this.recurrenceExceptionsPropertyMap);
					this.cachedViewState9.IdField = this.recurrenceExceptionsPropertyMap.IdField;
				}
				// Links 32790 to cachedViewState1, so this property refers into the items binding.
				// The lookup only succeeds if the chosen map contains that key.
				if (this.cachedViewState1 != null &&
          this.cachedViewState9.Properties.TryGetValue(
            StringResources.GetString(32790), out property)) {
					property.Tracker = this.cachedViewState1; }
			}

			// Configures cachedViewState10 to create Recurrence items in the collection from
			// CollectRecurrences. The default list has 20 entries, and two of them are relational.
			if (this.cachedViewState10 != null)
			{
				this.cachedViewState10.DestinationItems = this.CollectRecurrences();
				this.cachedViewState10.SetItemType(typeof(Recurrence));
				if (this.recurrencesPropertyMap.Count == 0)
				{
					List<DataBinding.BoundProperty> tempBinding =
            new List<DataBinding.BoundProperty>();
					tempBinding.Add(new DataBinding.BoundProperty(StringResources.GetString(27053),
            StringResources.GetString(27049), PropertyType.Value));
					tempBinding.Add(new DataBinding.BoundProperty(StringResources.GetString(33739),
            StringResources.GetString(33739), PropertyType.Value));
					tempBinding.Add(new DataBinding.BoundProperty(StringResources.GetString(33764),
            StringResources.GetString(33764), PropertyType.Value));
					tempBinding.Add(new DataBinding.BoundProperty(StringResources.GetString(33679),
            StringResources.GetString(33679), PropertyType.Value));
					tempBinding.Add(new DataBinding.BoundProperty(StringResources.GetString(33622),
            StringResources.GetString(33622), PropertyType.Value));
					tempBinding.Add(new DataBinding.BoundProperty(StringResources.GetString(33614),
            StringResources.GetString(33614), PropertyType.Value));
					tempBinding.Add(new DataBinding.BoundProperty(StringResources.GetString(33663),
            StringResources.GetString(33663), PropertyType.Value));
					tempBinding.Add(new DataBinding.BoundProperty(StringResources.GetString(33636),
            StringResources.GetString(33636), PropertyType.Value));
					tempBinding.Add(new DataBinding.BoundProperty(StringResources.GetString(33552),
            StringResources.GetString(33552), PropertyType.Value));
					tempBinding.Add(new DataBinding.BoundProperty(StringResources.GetString(33547),
            StringResources.GetString(33547), PropertyType.Value));
					tempBinding.Add(new DataBinding.BoundProperty(StringResources.GetString(33499),
            StringResources.GetString(33499), PropertyType.Value));
					tempBinding.Add(new DataBinding.BoundProperty(StringResources.GetString(35142),
            StringResources.GetString(35142), PropertyType.Value));
					tempBinding.Add(new DataBinding.BoundProperty(StringResources.GetString(35147),
            StringResources.GetString(35147), PropertyType.Value));
					tempBinding.Add(new DataBinding.BoundProperty(StringResources.GetString(35093),
            StringResources.GetString(35093), PropertyType.Value));
					tempBinding.Add(new DataBinding.BoundProperty(StringResources.GetString(37993),
            StringResources.GetString(37993), PropertyType.Value));
					tempBinding.Add(new DataBinding.BoundProperty(StringResources.GetString(35024),
            StringResources.GetString(35024), PropertyType.Value));
					tempBinding.Add(new DataBinding.BoundProperty(StringResources.GetString(35062),
            StringResources.GetString(35062), PropertyType.Value));
					tempBinding.Add(new DataBinding.BoundProperty(StringResources.GetString(35047),
            StringResources.GetString(35047), PropertyType.Value));
					// This ManyToOne entry passes different keys (34965 first, 34947 second). The
					// Tracker lookup below uses 34947, the second-argument key, as every lookup in
					// this method does.
					tempBinding.Add(new DataBinding.BoundProperty(StringResources.GetString(34965),
            StringResources.GetString(34947), PropertyType.ManyToOne));
					// A ManyToMany entry in the same form as those in the items list. It is later
					// linked to the recurrence-exception binding.
					tempBinding.Add(new DataBinding.BoundProperty(string.Empty,
            StringResources.GetString(34993), PropertyType.ManyToMany,
            StringResources.GetString(34990)));
					this.cachedViewState10.AddSimpleBindings(tempBinding);
					this.cachedViewState10.IdField = StringResources.GetString(27053);
				}
				else
				{
					this.cachedViewState10.AddSimpleBindings(this.recurrencesPropertyMap);
					this.cachedViewState10.IdField = this.recurrencesPropertyMap.IdField;
				}
				// Links 34947 to cachedViewState1 and 34993 to cachedViewState9. Because
				// cachedViewState9 was configured earlier, it already has its own properties set
				// when the link is made.
				if (this.cachedViewState1 != null &&
          this.cachedViewState10.Properties.TryGetValue(
            StringResources.GetString(34947), out property)) {
					property.Tracker = this.cachedViewState1; }
				if (this.cachedViewState9 != null &&
          this.cachedViewState10.Properties.TryGetValue(
            StringResources.GetString(34993), out property)) {
					property.Tracker = this.cachedViewState9; }
			}
			// The returned binder holds all the bindings configured above. The same binding
			// objects also stay referenced by the cachedViewState fields.
			return binder;
		}
	}
}
