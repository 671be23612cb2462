using Drarotro.Look.Infrastructure;

namespace Drarotro.Look.Domain.GanttOptions
{
	/// <summary>
	/// The advanced layout section of a template: a child of the options object that takes part
	/// in its change and error tracking.
	/// </summary>
	public class AdvancedLayoutOptions : ChildAwareObservableObject
	{
	}
}
