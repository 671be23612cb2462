/*
 * Holds sort settings as plain data. Each SortKey carries an index, an order and a flag for
 * comparing text as numbers, and SortOptions gathers a list of keys with direction, case
 * sensitivity and culture. No sorting or checks happen here.
 */
using System.Collections.Generic;

using System.Globalization;

namespace IxvoTran.Spreadsheet {

  public class SortKey
  {
    public SortKey(int index)
    {
      // No range check: any int, negative included, is stored as given.
      this.Index = index;
    }

    public int Index
    {
      get { return index; }
      set { index = value; }
    }
    int index;

    public SortOrder Order
    {
      get { return order; }
      set { order = value; }
    }
    SortOrder order;

    public bool TreatTextAsNumber
    {
      get { return treatTextAsNumber; }
      set { treatTextAsNumber = value; }
    }
    bool treatTextAsNumber;
  }


  public class SortOptions
  {

    public SortOptions()
    {
      // The setter is private and only used here, so callers add keys to this one list in place.
      this.Keys = new List<SortKey>();
    }

    public List<SortKey> Keys
    {
      get { return keys; }
      private set { keys = value; }
    }
    List<SortKey> keys;

    public SortDirection Direction
    {
      get { return direction; }
      set { direction = value; }
    }
    SortDirection direction;

    public bool CaseSensitive
    {
      get { return caseSensitive; }
      set { caseSensitive = value; }
    }
    bool caseSensitive;

    public CultureInfo Locale
    {
      get { return locale; }
      set { locale = value; }
    }
    /// <summary>
    /// Stays null until a caller assigns a culture.
    /// </summary>
    CultureInfo locale;
  }
}
