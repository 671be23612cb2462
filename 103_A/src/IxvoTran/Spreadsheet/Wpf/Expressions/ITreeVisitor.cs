/*
 * Declares paired enter and leave hooks for visiting a tree.
 */
namespace IxvoTran.Spreadsheet.Wpf.Expressions
{
	internal interface ITreeVisitor<T>
	{
		bool EnterVisit(T visitee);
		void LeaveVisit(T visitee);
	}
}
