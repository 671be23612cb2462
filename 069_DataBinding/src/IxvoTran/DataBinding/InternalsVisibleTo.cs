// The scheduling control binds its items through this assembly's DataSourceTracker and keeps its
// property maps in BoundPropertyList; it sets the relation tracker of a bound property, the data
// adapter of a tracker and the source of a property map, which are internal here.
[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("IxvoTran.Scheduling.WinForms")]
