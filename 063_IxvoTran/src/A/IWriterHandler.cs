/*
 * Contract for objects that act on a supplied FYQ writer.
 */
namespace A
{
	internal interface IWriterHandler
	{
		void Handle(FYQ writer);
	}
}
