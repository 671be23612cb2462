using System.Collections;

/// <summary>
/// Creates and removes the objects a data binding fills from rows, for classes the binding cannot
/// create itself (see RecurrenceExceptionFactory).
/// </summary>
internal interface IExceptionFactory
{
    /// <summary>Creates an object, adds it to the list and returns it.</summary>
    object CreateException(IList list);

    /// <summary>Removes the object from the list.</summary>
    void RemoveException(IList list, object exception);
}
