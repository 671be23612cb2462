using System.Web.UI;


namespace IxvoTran.Scheduling
{
	/// <summary>
	/// Carries event data about an item being instantiated.
	/// </summary>
	public class InstantiateItemEventArgs : InstantiateItemEventArgs<Item>
	{
        /// <summary>
        /// Only derived classes or this assembly can create instances, passing the class identifier
        /// to the base.
        /// </summary>
        protected internal InstantiateItemEventArgs(string classId)
            : base(classId)
        {
        }
	}
}
