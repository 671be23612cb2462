namespace IxvoTran.Scheduling
{
  /// <summary>
  /// Specifies the alignment of text or other elements in the control.
  /// </summary>
  public enum Alignment
  {
    /// <summary>
    /// The alignemnt is not specified.    
		/// </summary>
    Unspecified = -1,
    /// <summary>
    /// No alignment is applied.    
    /// </summary>
    None,
    /// <summary>
    /// The text or other elements are placed at near side, e.g. left.    
    /// </summary>
    Near,
    /// <summary>
    /// The text or other elements are placed at far side, e.g. right    
    /// </summary>
    Far
  }
}
