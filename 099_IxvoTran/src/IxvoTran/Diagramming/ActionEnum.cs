namespace IxvoTran.Diagramming
{
	// Joined from 139_IxvoTran/src/IxvoTran.Diagramming.Silverlight.cs (other platform's copy).
	internal enum ActionEnum
	{
		Leave,
		Init,
		Move,
		Release
	}
}
