using IxvoTran.Drawing;

namespace IxvoTran.Scheduling
{
  /// <summary>
  /// Specifies the type of the grouping performed by the <see cref="Calendar" /> control.
  /// </summary>
  /// <remarks><para>You can perform grouping of the calendar skins or filters of the calendar skins 
  /// by contact, resources, location, tasks. Set the <c>Calendar.GroupType</c> property to change the type 
  /// of the grouping, e.g. from none to group by contacts, locations, tasks, resources or filter by contacts, 
  /// locations, tasks, resources.</para></remarks>
  public enum GroupType
  {
    /// <summary>
    /// No group type applied to the calendar skins.
    /// </summary>
    None,

    /// <summary>
    /// Group the calendar skins by contacts - e.g. people.
    /// </summary>
    GroupByContacts,

    /// <summary>
    /// Group the calendar skins by resources - e.g. equipments
    /// </summary>
    GroupByResources,

    /// <summary>
    /// Group the calendar skins by locations.
    /// </summary>
    GroupByLocations,

    /// <summary>
    /// Group the calendar skins by tasks.
    /// </summary>
    GroupByTasks,

    /// <summary>
    /// Filter the calendar skins by contacts - e.g. people.
    /// </summary>
    FilterByContacts,

    /// <summary>
    /// Filter the calendar skins by locations.
    /// </summary>
    FilterByLocations,

    /// <summary>
    /// Filter the calendar skins by tasks.
    /// </summary>
    FilterByTasks,

    /// <summary>
    /// Filter the calendar skins by resources - e.g. equipments
    /// </summary>
    FilterByResources,
  }
}
