namespace IxvoTran.Scheduling
{
  /// <summary>
  /// Represents an object that can display a calendar item.
  /// </summary>
  /// <remarks><para>The interface declares a single <c>Draw</c> method, 
  /// which is responsible for drawing the item.</para></remarks>
  public interface IItemViewer
  {
    /// <summary>
    /// Draws an item.
    /// </summary>
    /// <param name="context">An <see cref="ItemDrawContext">item draw context</see> object containing information about the item.</param>
    void Draw(ItemDrawContext context);
  }
}
