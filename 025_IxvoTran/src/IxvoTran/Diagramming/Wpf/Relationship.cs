namespace IxvoTran.Diagramming.Wpf
{
	/// <summary>
	/// Specifies relationship kinds.
	/// </summary>
	public enum Relationship
	{
		/// <summary>
		/// OneToMany is 0, so default(Relationship) equals OneToMany.
		/// </summary>
		OneToMany = 0,
		ManyToOne = 1
	}
}
