using IxvoTran.Scheduling;


namespace Converters
{
    /// <summary>
    /// Closes the generic converter over IxvoTran.Scheduling.Task; adds no members.
    /// </summary>
    internal class TaskItem : ResourceConverter<IxvoTran.Scheduling.Task>
    {
        public TaskItem()
        {
        }
    }
}
