namespace A
{
	internal abstract class VisitorBase<T> : VIP<T>
	{
		public abstract bool I(T item);

		public abstract void U(T item);

		protected VisitorBase(){}
	}
}
