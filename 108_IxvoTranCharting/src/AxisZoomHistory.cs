/// <summary>
/// Keeps a stack of saved axis min/max ranges so a component's zoom can be stepped back one level
/// or reset to the earliest saved state. PushAxisRanges appends the current range of each given
/// axis. PushZoomedState instead collapses the history to one snapshot that keeps the earliest
/// saved ranges, using current ones for axes that were never saved. RestorePrevious and Reset write
/// saved values back to the axes and ask the component to redo its layout. Each push, restore and
/// reset raises Changed, even when nothing was stored.
/// </summary>
internal class AxisZoomHistory {
  private bool isZoomedOut;
  private System.EventHandler changed;
  private IxvoTran.Charting.Components.Component component;
  private System.Collections.Generic.List<AxisZoomHistory.ZoomSnapshot> snapshots = new System.Collections.Generic.List<AxisZoomHistory.ZoomSnapshot>();

  internal AxisZoomHistory(IxvoTran.Charting.Components.Component component) {
    this.component = component;
  } // AxisZoomHistory

  public void PushZoomedState(System.Collections.Generic.IEnumerable<IxvoTran.Charting.Axis> axes) {
    // With an empty history there is no earliest state to keep, so the current ranges are saved as
    // they are.
    if (snapshots.Count == 0) {
      PushAxisRanges(axes);
      return;
    }
    AxisZoomHistory.ZoomSnapshot snapshot = new AxisZoomHistory.ZoomSnapshot();
    foreach (IxvoTran.Charting.Axis axis in axes) {
      AxisZoomHistory.AxisState original;
      // Reuses the range from the oldest snapshot, e.g. an axis first saved as 0..100 and now at
      // 20..40 keeps 0..100, so Reset still returns to the unzoomed view.
      if (snapshots[0].axisStates.TryGetValue(axis, out original)) {
        snapshot.axisStates.Add(axis, new AxisZoomHistory.AxisState() { axis = axis, minValue = original.minValue, maxValue = original.maxValue });
      } else {
        snapshot.axisStates.Add(axis, new AxisZoomHistory.AxisState() { axis = axis, minValue = axis.MinValue, maxValue = axis.MaxValue });
      }
    }
    // Afterwards the list has exactly one entry, so RestorePrevious and Reset both lead to the
    // same state.
    snapshots.Clear();
    snapshots.Add(snapshot);
    OnChanged(System.EventArgs.Empty);
  } // PushZoomedState

  public void PushAxisRanges(System.Collections.Generic.IEnumerable<IxvoTran.Charting.Axis> axes) {
    AxisZoomHistory.ZoomSnapshot snapshot = new AxisZoomHistory.ZoomSnapshot();
    foreach (IxvoTran.Charting.Axis axis in axes) {
      snapshot.axisStates.Add(axis, new AxisZoomHistory.AxisState() { axis = axis, minValue = axis.MinValue, maxValue = axis.MaxValue });
    }
    snapshots.Add(snapshot);
    OnChanged(System.EventArgs.Empty);
  } // PushAxisRanges

  public void RestorePrevious() {
    if (snapshots.Count > 0) {
      // Applies and then drops the newest snapshot; the state it replaces is not saved, so there
      // is no redo.
      ApplySnapshot(snapshots[snapshots.Count - 1]);
      snapshots.RemoveAt(snapshots.Count - 1);
    }
    OnChanged(System.EventArgs.Empty);
  } // RestorePrevious

  public void Reset() {
    if (snapshots.Count > 0) {
      // Only the oldest snapshot is applied; all later ones are discarded.
      ApplySnapshot(snapshots[0]);
      snapshots.Clear();
    }
    OnChanged(System.EventArgs.Empty);
  } // Reset

  private void ApplySnapshot(AxisZoomHistory.ZoomSnapshot snapshot) {
    foreach (AxisZoomHistory.AxisState state in snapshot.axisStates.Values) {
      // A saved null is written back as null.
      state.axis.MaxValue = state.maxValue;
      state.axis.MinValue = state.minValue;
    }
    // Layout is invalidated once, after every axis has been set.
    component.InvalidateLayout();
  } // ApplySnapshot

  private void OnChanged(System.EventArgs e) {
    // Copying the field first means a handler removed on another thread between the check and the
    // call cannot leave a null to invoke.
    System.EventHandler handler = changed;
    if (handler != null) {
      handler.Invoke(this, e);
    }
  } // OnChanged

  public bool CanRestore {
    get {
      return snapshots.Count > 0;
    }
  } // CanRestore

  public bool IsZoomedOut {
    get {
      return isZoomedOut;
    }
    set {
      isZoomedOut = value;
    }
  } // IsZoomedOut

  public event System.EventHandler Changed {
    add {
      System.EventHandler current = changed;
      System.EventHandler previous;
      // Retries until no other thread changed the field between the read and the CompareExchange,
      // so concurrent subscriptions are not lost.
      do {
        previous = current;
        System.EventHandler combined = (System.EventHandler)System.Delegate.Combine(previous, value);
        current = System.Threading.Interlocked.CompareExchange(ref changed, combined, previous);
      } while (current != previous);
    } // add

    remove {
      System.EventHandler current = changed;
      System.EventHandler previous;
      do {
        previous = current;
        System.EventHandler reduced = (System.EventHandler)System.Delegate.Remove(previous, value);
        current = System.Threading.Interlocked.CompareExchange(ref changed, reduced, previous);
      } while (current != previous);
    } // remove

  } // Changed

  private class AxisState {
    public IxvoTran.Charting.Axis axis;
    public System.Nullable<double> minValue;
    public System.Nullable<double> maxValue;
  }

  private class ZoomSnapshot {
    public System.Collections.Generic.Dictionary<IxvoTran.Charting.Axis, AxisZoomHistory.AxisState> axisStates = new System.Collections.Generic.Dictionary<IxvoTran.Charting.Axis, AxisZoomHistory.AxisState>();
  }
}
