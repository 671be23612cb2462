/*
 * Creates recurrence exceptions built with null and -1, appends each one to the caller's list and
 * returns it.
 */
using System.Collections;
using IxvoTran.Scheduling;

internal class RecurrenceExceptionFactory : IExceptionFactory
{
    public object CreateException(IList list)
    {
        RecurrenceException exception = new RecurrenceException(null, -1);
        list.Add(exception);
        return exception;
    }

    public void RemoveException(IList list, object exception)
    {
    }
}
