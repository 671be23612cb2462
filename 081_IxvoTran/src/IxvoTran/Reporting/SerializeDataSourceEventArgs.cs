using System;

namespace IxvoTran.Reporting
{
	/// <summary>
	/// Provides data for the SerializeDataSource and DeserializeDataSource events: a data source is
	/// saved by the name a handler gives it, and a handler gives back the data source of a loaded name.
	/// </summary>
	public class SerializeDataSourceEventArgs : EventArgs
	{
		/// <summary>
		/// Creates a new instance of the SerializeDataSourceEventArgs class.
		/// </summary>
		public SerializeDataSourceEventArgs()
		{
		}

		/// <summary>
		/// Gets or sets the data source being saved or loaded.
		/// </summary>
		public object DataSource
		{
			get { return dataSource; }
			set { dataSource = value; }
		}

		/// <summary>
		/// Gets or sets the name under which the data source is saved.
		/// </summary>
		public string Name
		{
			get { return name; }
			set { name = value; }
		}

		private object dataSource;
		private string name;
	}
}
