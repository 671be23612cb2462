/*
 * Implemented by types that contribute their data through a supplied serialization context.
 */
namespace A
{
	internal interface ISerializationParticipant
	{
		void Populate(ISerializationContext context);
	}
}
