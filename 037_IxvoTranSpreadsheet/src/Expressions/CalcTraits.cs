/*
 * Declares calculation traits; Reflexive is the only member and equals zero.
 */
namespace IxvoTran.Spreadsheet.Expressions
{
	internal enum CalcTraits
	{
		Reflexive = 0
	}
}
