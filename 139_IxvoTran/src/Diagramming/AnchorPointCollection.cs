namespace IxvoTran.Diagramming
{
	/// <summary>
	/// Encapsulates a strongly typed collection of anchor points.
	/// </summary>
	public class AnchorPointCollection : CollectionBase<AnchorPoint, AnchorPoint>
	{
		public AnchorPointCollection()
		{
		}

		public AnchorPointCollection(AnchorPoint[] array)
		{
			// Notification is off here, so each point is stored directly; a null array throws.
			foreach (AnchorPoint ap in array)
			{
				this.Add(ap);
			}
		}

		internal AnchorPattern Parent
		{
			// The pattern owning these points; never set by this class itself.
			get { return this.parent; }
			set { this.parent = value; }
		}

		private AnchorPattern parent;
	}
}
