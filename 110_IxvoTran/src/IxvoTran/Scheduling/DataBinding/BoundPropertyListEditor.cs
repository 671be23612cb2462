// The design-time editor of the scheduling control's property maps: the editor of
// IxvoTran.DataBinding (069_DataBinding/src/IxvoTran/DataBinding/BoundPropertyListEditor.cs).
namespace IxvoTran.Scheduling.DataBinding
{
	internal class BoundPropertyListEditor : IxvoTran.DataBinding.BoundPropertyListEditor
	{
	}
}
