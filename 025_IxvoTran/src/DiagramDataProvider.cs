using System;
using System.Diagnostics;
using System.Windows;
using System.Windows.Input;
using IxvoTran;
using IxvoTran.Diagramming.Wpf;

internal abstract class DiagramItem2
{
	/// <summary>
	/// Gets the bounding rectangle of the diagram node or link.
	/// </summary>
	abstract public Rect GetBounds();

	/// <summary>
	/// Associated model item (data item).
	/// </summary>
	public object DataItem { get; set; }

	/// <summary>
	/// Selected / unselected state.
	/// </summary>
	public bool Selected { get; set; }

}



/// <summary>
/// Holds the data of a diagram node.
/// </summary>
internal class NodeItem : DiagramItem2
{

	private Rect bounds;
	/// <summary>
	/// Gets the bounding rectangle of the diagram node.
	/// </summary>
	public Rect Bounds
	{
		get { return bounds; }
		set { bounds = value; }
	}

	
	/// <summary>
	/// Gets the bounding rectangle of the diagram node.
	/// </summary>
	public override Rect GetBounds()
	{
		return Bounds;
	}


	public DiagramNode node;


	/// <summary>
	/// The parent container.
	/// </summary>
	public NodeItem Container { get; set; }
	internal System.Type itemType;
}

/// <summary>
/// Represents a DiagramLink having a specific origin and destination.
/// </summary>
internal class LinkItem : DiagramItem2
{

	/// <summary>
	/// Origin node.
	/// </summary>
	public NodeItem Origin { get; set; }

	/// <summary>
	/// Target node.
	/// </summary>
	public NodeItem Destination { get; set; }


	/// <summary>
	/// Gets the bounding rectangle of the diagram link.
	/// </summary>
	public override Rect GetBounds()
	{
		// The rectangle spans the points taken from the origin and destination bounds; both ends
		// must be set, or this throws.
		return new Rect(Origin.Bounds.GetPoint(), Destination.Bounds.GetPoint());
	}

	public DiagramLink link;


}


internal class RoutedEventTraceListener : ConsoleTraceListener
{

	/// <summary>
	/// Returns the first RoutedEventArgs among the parameters, or null when there is none or the
	/// array is null.
	/// </summary>
	private static RoutedEventArgs _extractRoutedEventArgs(object[] parameters) {
		if (parameters == null) {
			return null;
		}
		for(int i=0,n=parameters.Length;i<n;i++) {
			if (parameters[i] is RoutedEventArgs) {
				return parameters[i] as RoutedEventArgs;
			}
		}
		return null;
	}

	private static int _indexOf(object[] parameters, string val) {
		if (parameters == null) {
			return -1;
		}
		for(int i=0,n=parameters.Length;i<n;i++) {
			if (val.Equals(parameters[i])) {
				return i;
			}
		}
		return -1;
	}

	public override void TraceEvent(TraceEventCache cache, string source, TraceEventType traceEventType, int id, string message) {
		TraceEvent(cache, source, traceEventType, id, message, null);
	} 

	public override void TraceEvent(TraceEventCache cache, string source, 
		TraceEventType traceEventType, int id, string msg, params object[] parameters) {
			// Stop events are dropped, so only the start of each traced event is written.
			if(traceEventType==TraceEventType.Stop) {
				return;
			}
			// Trace calls whose parameters hold no RoutedEventArgs are ignored.
			RoutedEventArgs e = _extractRoutedEventArgs(parameters);
			if (e == null) {
				return;
			}
			Type e1 = e.GetType();
			// Exact type equality, so types derived from these event args are still written.
			if (typeof(CanExecuteRoutedEventArgs) == e1) {
				return;
			}
			if(typeof(SizeChangedEventArgs) == e1) {
				return;
			}
			// Matched by type name because this event args type has no public type to compare
			// against with typeof.
			if("PrivateKeyDownRoutedEventArgs"==e1.Name) {
				return;
			}
			// Written as "OwnerType.Name", with an empty owner when none is set.
			String ss=(e.RoutedEvent.OwnerType!=null?e.RoutedEvent.OwnerType.ToString():"")+"."+e.RoutedEvent.Name;
			Object eventSource  = e.Source;
			String tt = eventSource==null?"":eventSource.GetType().FullName;
			// The value that follows the "routedEvent" marker in the parameters is written as the
			// handler text; the marker is taken to be followed by at least one more element.
			int orIndex = _indexOf(parameters, "routedEvent");
			String evh = orIndex == -1? "": parameters[orIndex+1].ToString();
			// " emh" is appended when the event was already handled.
			WriteLine(e1.Name + " "+ss
				+" "+tt+" "+evh+(e.Handled?" emh":""));
	}

}
