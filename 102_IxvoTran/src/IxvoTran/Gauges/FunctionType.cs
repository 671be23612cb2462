namespace IxvoTran.Gauges
{
	/// <summary>
	/// Function type used to translate gauge values to positions on the gauge face.
	/// </summary>
	public enum FunctionType
	{
		/// <summary>
		/// Linear, logarithmic, or user-supplied value mapping.
		/// </summary>
		Linear,
		Logarithmic,
		Custom
	}
}
