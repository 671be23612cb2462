namespace IxvoTran.Diagramming
{
    /// <summary>
    /// Specifies the type of units used by an anchor point.
    /// </summary>
	public enum AnchorUnitType
	{
	    /// <summary>
        /// Anchor coordinates are percentages of the owner node's size.
        /// </summary>
        Percentage,
	    
	    /// <summary>
        /// Anchor coordinates are fixed distances from the owner node's size.
        /// </summary>
        Fixed
    }
}
