namespace IxvoTran.DataViews.Wpf
{
	/// <summary>
	/// The built-in dependency data item: a link between two activity data items.
	/// </summary>
	public class Dependency : ModelBase, IDependency
	{
		object from;
		object to;
		DependencyType dependencyType;

		public object From
		{
			get { return from; }
			set { SetProperty(ref from, value); }
		}

		public object To
		{
			get { return to; }
			set { SetProperty(ref to, value); }
		}

		public DependencyType DependencyType
		{
			get { return dependencyType; }
			set { SetProperty(ref dependencyType, value); }
		}
	}
}
