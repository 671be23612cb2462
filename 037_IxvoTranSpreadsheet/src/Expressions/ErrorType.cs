namespace IxvoTran.Spreadsheet.Expressions
{
	/// <summary>
	/// Specifies error type.
	/// </summary>
	public enum ErrorType
	{
		/// <summary>
		/// No error to indicate.
		/// </summary>
		None = 0,

		/// <summary>
		/// Intersection of two ranges that do not intersect.
		/// </summary>
		Null = 1,

		/// <summary>
		/// Attempt of division by zero.
		/// </summary>
		Div0 = 2,

		/// <summary>
		/// Unsuccessful result due to a wrong argument type (or a combination thereof).
		/// </summary>
		Value = 3,

		/// <summary>
		/// Valid formula cannot be constructed due to wrong reference. Formulas with invalid, missing, or too many arguments
		/// are reported as <see cref="Name"/> errors.
		/// </summary>
		Ref = 4,

		/// <summary>
		/// Name of a function or a sheet that does not exist.
		/// </summary>
		Name = 5,

		/// <summary>
		/// Invalid value somewhere in a numerical formula.
		/// </summary>
		Num = 6,

		/// <summary>
		/// Error value used as an argument to a function.
		/// </summary>
		NA = 7,

		/// <summary>
		/// An invalid formula component or a result evaluation error.
		/// </summary>
		General = 8
	}
}
