using System.Linq;

namespace IxvoTran.Scheduling
{
  /// <summary>
  /// Represents an object that can alter a calendar item.
  /// </summary>
  /// <remarks><para>An item editor is created when the user activates an
  /// item on screen, e.g. double-clicks it. The item editor is announced via 
  /// an <see cref="Calendar.ItemEditing" /> event. To use your own editor, attach an event 
  /// handler to the <see cref="Calendar.ItemEditing" /> event and instantiate a 
  /// new editor object. Then, assign it to the <see cref="ItemEditContext.Editor">Editor</see> property of 
  /// the event object and this editor will be used when the user edit the item.</para>
  /// <para>The item editor implementation will receive the <see cref="ItemEditContext" /> object and can communicate with 
  /// it in order to enter/save edit mode.</para></remarks>
  public interface IItemEditor
  {
    /// <summary>
    /// Begins editing of an item.
    /// </summary>
    /// <param name="context">The <see cref="ItemEditContext">edit context</see> object.</param>
    void StartEdit(ItemEditContext context);

    /// <summary>
    /// Ends editing of an item.
    /// </summary>
    /// <param name="context">The <see cref="ItemEditContext">edit context</see> object.</param>
    /// <param name="accept">This parameter is set true if the changes must
    /// be applied to the underlying item or false if they must be discarded.</param>
    void EndEdit(ItemEditContext context, bool accept);

    /// <summary>
    /// Gets or sets the text that the editor should initially display.
    /// </summary>
    /// <remarks>
    /// This function must return the string that the editor displays initially.
    /// It can then modify this string (e.g. remove tags) further when it starts 
    /// editing. The calendar saves this string in its <see cref="CalendarItem.RawText" />
    /// member and uses it to recreate the original item text when the item is 
    /// redisplayed. Do not return <c>null</c> from this method, always return 
    /// a string object.
    /// </remarks>
    string Text { get; set; }

  }
}
