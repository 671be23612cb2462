using System;

#if SILVERLIGHT
namespace IxvoTran.Scheduling.Silverlight
#else
namespace IxvoTran.Scheduling.Wpf
#endif
{
	/// <summary>
	/// Applies to classes only, and a class carries at most one of these, so it names a single
	/// presenter type.
	/// </summary>
	[AttributeUsage(AttributeTargets.Class, AllowMultiple=false)]
	public class ItemPresenterAttribute : Attribute
	{
		public ItemPresenterAttribute(Type presenterType)
		{
			this.presenterType = presenterType;
		}

		public Type PresenterType
		{
			get { return presenterType; }
		}

		private Type presenterType;
	}
}
