// PropertyTracker stands in no part; written from its callers (the data binding of the Calendar,
// Calendar.DataBindings.cs, .EventsAndDataSource.cs, .Data.cs): one binding between a member of the data source and a
// collection of schedule objects, over the DataSourceTracker of IxvoTran.DataBinding that moves
// the data.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data.Common;
using IxvoTran.DataBinding;
using SchedulingBoundProperty = IxvoTran.Scheduling.DataBinding.BoundProperty;

internal sealed class PropertyTracker
{
    private readonly DataSourceTracker engine;
    private readonly Dictionary<string, SchedulingBoundProperty> properties =
        new Dictionary<string, SchedulingBoundProperty>();

    public PropertyTracker(DataSourceTracker engine)
    {
        this.engine = engine;
    }

    internal DataSourceTracker Engine
    {
        get { return engine; }
    }

    /// <summary>
    /// Gets the rows of the data source.
    /// </summary>
    public IList SourceItems
    {
        get { return engine.SourceItems; }
    }

    /// <summary>
    /// Gets or sets the collection the objects created from the rows go to, and whose objects
    /// are written back to the rows.
    /// </summary>
    public IList DestinationItems
    {
        get { return engine.TargetItems; }
        set { engine.TargetItems = value; }
    }

    /// <summary>
    /// Gets or sets the member of the rows that identifies them.
    /// </summary>
    public string IdField
    {
        get { return engine.IdField; }
        set { engine.IdField = value; }
    }

    /// <summary>
    /// Gets the mappings added, by the name of their member of the schedule objects.
    /// </summary>
    public Dictionary<string, SchedulingBoundProperty> Properties
    {
        get { return properties; }
    }

    /// <summary>
    /// Gets or sets the adapter the rows are written through after a save.
    /// </summary>
    public DataAdapter DataAdapter
    {
        get { return engine.DataAdapter; }
        set { engine.DataAdapter = value; }
    }

    /// <summary>
    /// Sets the class of the objects created from the rows.
    /// </summary>
    public void SetItemType(Type type)
    {
        engine.SetTargetType(type);
    }

    /// <summary>
    /// Sets the factory that creates and removes the objects instead of the class.
    /// </summary>
    public void SetItemFactory(IExceptionFactory factory)
    {
        engine.SetTargetFactory(new FactoryAdapter(factory));
    }

    /// <summary>
    /// Adds mappings. A mapping that is not yet a scheduling BoundProperty is copied into one, so
    /// that a relation tracker can be set on it through Properties.
    /// </summary>
    public void AddSimpleBindings(IEnumerable<IxvoTran.DataBinding.BoundProperty> mappings)
    {
        List<IxvoTran.DataBinding.BoundProperty> added = new List<IxvoTran.DataBinding.BoundProperty>();
        foreach (IxvoTran.DataBinding.BoundProperty mapping in mappings)
        {
            SchedulingBoundProperty property = mapping as SchedulingBoundProperty ?? new SchedulingBoundProperty(mapping);
            properties[property.TargetMember] = property;
            added.Add(property);
        }
        engine.AddProperties(added);
    }

    private sealed class FactoryAdapter : IItemFactory
    {
        private readonly IExceptionFactory factory;

        public FactoryAdapter(IExceptionFactory factory)
        {
            this.factory = factory;
        }

        public object AddItem(IList list, object owner)
        {
            return factory.CreateException(list);
        }

        public void RemoveItem(IList list, object itemToRemove)
        {
            factory.RemoveException(list, itemToRemove);
        }
    }
}
