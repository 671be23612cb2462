/*
 * Carries the switches that control serialization, with a shared preset available through Default.
 */
namespace IxvoTran.Excel
{
	/// <summary>
	/// Specifies how the serialization should behave.
	/// </summary>
	public class SerializationOptions
	{
		bool throwOnError;
		IxvoTran.Excel.IntersectingMergeCellsHandling intersectingMergeCellsHandling;
		private static IxvoTran.Excel.SerializationOptions defaultOptions;

		/// <summary>
		/// Default is built once here with ThrowOnError true. A plain new instance starts with
		/// ThrowOnError false and the merge handling at the enum's zero value.
		/// </summary>
		static SerializationOptions()
		{
			defaultOptions = new SerializationOptions()
			{
				ThrowOnError = true,
				IntersectingMergeCellsHandling = IxvoTran.Excel.IntersectingMergeCellsHandling.Default
			};
		}

		public SerializationOptions()
		{
		}

		/// <summary>
		/// Returns the same instance on every call, so changing its properties changes them for
		/// every later user of Default.
		/// </summary>
		public static SerializationOptions Default { get { return defaultOptions; } }

		public bool ThrowOnError
		{
			get { return throwOnError; }
			set { throwOnError = value; }
		}

		public IntersectingMergeCellsHandling IntersectingMergeCellsHandling
		{
			get { return intersectingMergeCellsHandling; }
			set { intersectingMergeCellsHandling = value; }
		}
	}
}
