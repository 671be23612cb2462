/// <summary>
///    Anything that writes itself into an SWF file: a tag or a whole movie.
/// </summary>
/// <remarks>
///    <see cref="SwfWriter.Write(SwfContainer)"/> hands itself to <see cref="WriteTo"/>.
/// </remarks>
internal interface SwfContainer
{
	/// <summary>
	///    Writes the item through the given writer.
	/// </summary>
	void WriteTo(SwfWriter writer);
}
