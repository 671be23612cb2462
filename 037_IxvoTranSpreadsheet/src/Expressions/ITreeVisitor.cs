/*
 * Pairs enter and leave callbacks for visiting nodes of type T.
 */
namespace IxvoTran.Spreadsheet.Expressions
{
	internal interface ITreeVisitor<T>
	{
		bool EnterVisit(T visitee);
		void LeaveVisit(T visitee);
	}
}
