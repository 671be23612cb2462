namespace IxvoTran.DataViews.Wpf
{
	/// <summary>
	/// Saves and loads the data items as XML.
	/// </summary>
	public interface ICanSerialize
	{
		void SaveToXml(string fileName);
		void LoadFromXml(string fileName);
	}
}
