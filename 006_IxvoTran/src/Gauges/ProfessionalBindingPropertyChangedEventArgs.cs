namespace Gauges
{
  /// <summary>
  /// Implements a customized PropertyChangedEventArgs class that also    
  /// includes information about whether the update should be performed
  /// even if the old and new values are the same.    
  /// </summary>
  internal class ProfessionalBindingPropertyChangedEventArgs : System.ComponentModel.PropertyChangedEventArgs
  {
    /// <summary>    
    /// Initializes a new instance of the ProfessionalBindingPropertyChangedEventArgs class.    
    /// </summary>    
    /// <param name="propertyName">Specifies the property whose value changed.</param> 
    public ProfessionalBindingPropertyChangedEventArgs(string propertyName)
      : this(propertyName, true)
    {
    }

    /// <summary>    
    /// Initializes a new instance of the ProfessionalBindingPropertyChangedEventArgs class.    
    /// </summary>    
    /// <param name="propertyName">Required.Specifies the property whose value changed.</param>    
    /// <param name="requiresUpdate">Required.Specifies whether the update should always be performed even when the old and new values are the same.</param>    
    public ProfessionalBindingPropertyChangedEventArgs(string propertyName, bool requiresUpdate)
      : base(propertyName)
    {
      // The one-argument constructor passes true here, so an update is forced unless a caller
      // explicitly supplies false.
      this.requiresUpdate = requiresUpdate;
    }

    /// <summary>
    /// Only the constructors assign this field and there is no setter, so the value stays fixed for
    /// the life of the instance and every handler sees the same flag.
    /// </summary>
    private bool requiresUpdate;
    /// <summary>    
    /// Gets a value that determines whether the update should always be performed    
    /// even when the old and new values are the same.    
    /// </summary>   
    /// <returns>True if the update should be performed regardless of whether  the old and new values are the same;otherwise False.</returns>    
    public bool RequiresUpdate
    {
      get
      {
        return requiresUpdate;
      }
    }
  }
}
