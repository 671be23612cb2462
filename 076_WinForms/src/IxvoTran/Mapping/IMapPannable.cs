namespace IxvoTran.Mapping
{
	/// <summary>
	/// A view whose map can be moved by a shift in device pixels; InertiaAnimator drives it.
	/// </summary>
	public interface IMapPannable
	{
		void Pan(Vector shift);
	}
}
