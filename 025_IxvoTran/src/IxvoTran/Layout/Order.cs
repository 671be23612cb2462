/*
 * Internal two-value ordering choice: Right (zero) or Reverse.
 */
namespace IxvoTran.Layout
{
	internal enum Order
	{
		Right = 0,
		Reverse = 1
	}
}
