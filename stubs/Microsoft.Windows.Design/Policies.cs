// Stand-in for Visual Studio's WPF designer host (not served): the designer's selection policies.
// 029 imports this namespace and uses none of its members; the base class is here so it exists.
namespace Microsoft.Windows.Design.Policies
{
	public abstract class ItemPolicy
	{
	}
}
