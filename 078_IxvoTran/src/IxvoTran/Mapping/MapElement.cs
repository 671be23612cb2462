namespace IxvoTran.Mapping
{
	/// <summary>
	/// Anything a layer draws and hit-tests: shapes and decorations.
	/// </summary>
	public abstract class MapElement
	{
		protected MapElement()
		{
			Label = new Label(string.Empty);
		}

		/// <summary>
		/// Gets or sets the element's label.
		/// </summary>
		public Label Label { get; set; }

		protected internal virtual void Draw(ICanvas canvas)
		{
		}

		protected internal virtual void DrawLabel(ICanvas canvas)
		{
		}

		protected internal virtual void Highlight(ICanvas canvas)
		{
		}

		/// <summary>
		/// True when the point, in map coordinates, lies on the element.
		/// </summary>
		protected internal abstract bool HitTest(Point point, ITransform transform);
	}
}
