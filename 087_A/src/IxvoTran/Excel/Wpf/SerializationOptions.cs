using System.Diagnostics.CodeAnalysis;

namespace IxvoTran.Excel.Wpf
{
	/// <summary>
	/// A class describing how to handle some aspects of (de)serialization.
	/// </summary>
	public class SerializationOptions
	{
		private bool throwOnError;
		private IntersectingMergeCellsHandling intersectingMergeCellsHandling;

		/// <summary>
		/// This single shared instance is returned by Default, so changing a property on Default
		/// affects every caller that uses it.
		/// </summary>
		static SerializationOptions defaultOptions;

		static SerializationOptions()
		{
			// Default throws on error. An instance made with the public constructor starts with
			// false and the enum's zero value, so it differs from Default.
			defaultOptions = new SerializationOptions()
			{
				throwOnError = true,
				intersectingMergeCellsHandling =
					IntersectingMergeCellsHandling.Default
			};
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="SerializationOptions"/> class.
		/// </summary>
		public SerializationOptions()
		{
		}

		/// <summary>
		/// Obtains the default options used in serialization and
		/// deserialization operations.
		/// </summary>
		public static SerializationOptions Default
		{
			get { return defaultOptions; }
		}

		/// <summary>
		/// Determines whether serialization throws an exception
		/// when it meets content that cannot be written.
		/// </summary>
		public bool ThrowOnError
		{
			get { return throwOnError; }
			set { throwOnError = value; }
		}

		/// <summary>
		/// The way to handle serialization/deserialization of worksheets
		/// with intersecting merged cell regions.
		/// </summary>
		public IntersectingMergeCellsHandling
			IntersectingMergeCellsHandling
		{
			get { return intersectingMergeCellsHandling; }
			set { intersectingMergeCellsHandling = value; }
		}
	}
}
