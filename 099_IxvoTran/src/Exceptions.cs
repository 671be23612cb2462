// The exception messages the root files name through Exceptions (Routing.cs compares search
// nodes and throws ObjectIsWrongType for another kind of object). The resource class behind the
// name is not part of the sources, so the text is written here from the check that throws it.
internal static class Exceptions
{
	internal const string ObjectIsWrongType = "The object is not of the expected type.";
}
