/// <summary>
/// Holds two independent Hashtables, each created empty in the constructor so neither starts null.
/// </summary>
internal class LookupTables {
	internal System.Collections.Hashtable PrimaryTable;
	internal System.Collections.Hashtable SecondaryTable;
	internal LookupTables() {
		PrimaryTable = new System.Collections.Hashtable();
		SecondaryTable = new System.Collections.Hashtable();
	}
}
