/*
 * Contracts for list controls that expose an observable target list; the exchange variant also
 * exposes a settable source list.
 */
using System.Collections.ObjectModel;

namespace DorsaVel
{
  public interface ISortableListControl<T>
  {
    ObservableCollection<T> DataTarget { get; }
  }

  public interface IExchangeListsControl<T> : ISortableListControl<T>
  {
    ObservableCollection<T> DataSource { get; set; }
  }
}
