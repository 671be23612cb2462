namespace IxvoTran.Scheduling {
  /// <summary>
  /// Provides data for the RecurringItemRemove event of the ScheduleModel class.
  /// </summary>
  public class RecurringItemConfirmEventArgs : ItemEventArgs {
    private bool confirmOccurrence;
    private bool confirmAll;

    /// <summary>
    /// By default only the selected occurrence is affected; handlers set ConfirmAll to act on the
    /// whole series or clear ConfirmOccurrence to refuse.
    /// </summary>
    internal RecurringItemConfirmEventArgs(Item item)
        : base(item) {
      ConfirmOccurrence = true;
      ConfirmAll = false;
    }

    /// <summary>
    /// Gets or sets a value indicating whether editing of the
    /// selected occurrence is allowed.
    /// </summary>
    public bool ConfirmOccurrence {
      get { return confirmOccurrence; }

      set { confirmOccurrence = value; }
    }

    /// <summary>
    /// Gets or sets a value indicating whether editing all
    /// occurrences is allowed.
    /// </summary>
    public bool ConfirmAll {
      get { return confirmAll; }

      set { confirmAll = value; }
    }
  }
}
