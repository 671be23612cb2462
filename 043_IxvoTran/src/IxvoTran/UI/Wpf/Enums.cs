/*
 * Declares enums for transitions, text formats, orderings and kinds, plus two flag sets whose
 * values combine with bitwise OR.
 */
namespace IxvoTran.UI.Wpf
{
    internal enum AnimationTransition
	{
		Fade,
		Flat,
	}

    internal enum ClassifierTextFormat
	{
		SymbolText,
		XmlRep,
		PlainText,
		AnyOrderText,
	}

	[System.Flags]
	internal enum VisibilityMask
	{
		Public = 0x01,
		Private = 0x02,
		Protected = 0x04,
		/// <summary>
		/// Sets the low four bits, so it includes every named visibility flag.
		/// </summary>
		All = 0x0F,
		None = 0x00,
	}

    internal enum SimulationOrder
	{
		AddedOrder,
		LayoutOrder,
	}

	[System.Flags]
    internal enum SimulationEvents
	{
		Checked = 0x01,
		Started = 0x02,
		ValueChanged = 0x04,
		ValueShown = 0x08,
		Custom = 0x100,
		None = 0x00,
	}

    internal enum ClassifierKind
	{
		Generic,
		Interface,
		Class,
		Bus,
	}

}
