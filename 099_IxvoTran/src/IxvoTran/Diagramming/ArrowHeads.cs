namespace IxvoTran.Diagramming
{
	// Joined from 139_IxvoTran/src/Diagramming/ArrowHeads.cs (Silverlight copy).
	/// <summary>
	/// Arrowhead ids for use with 
	/// the <see cref="DiagramLink.HeadShapeId">HeadShapeId</see> and
	/// <see cref="DiagramLink.BaseShapeId">BaseShapeId</see> properties.
	/// </summary>
	public static class ArrowHeads
	{
		/// <summary>
		/// C# runs static field initializers before this body, so HeadShapes is already filled when
		/// the loop below reads it.
		/// </summary>
		static ArrowHeads()
		{
			// None has no Shape object and stays null. It is also the one name the loop below
			// skips.
			None = null;
			Arrow = Shape.FromId("Arrow");
			Triangle = Shape.FromId("Triangle");
			Circle = Shape.FromId("Circle");
			Tetragon = Shape.FromId("Tetragon");
			Rhombus = Shape.FromId("Rhombus");
			BowArrow = Shape.FromId("BowArrow");
			PointerArrow = Shape.FromId("PointerArrow");
			// The property is Pentagon but the shape id is "PentagonArrow". The id has to match
			// the entry in HeadShapes.
			Pentagon = Shape.FromId("PentagonArrow");
			DoubleArrow = Shape.FromId("DoubleArrow");
			Reversed = Shape.FromId("Reversed");
			RevTriangle = Shape.FromId("RevTriangle");
			Quill = Shape.FromId("Quill");
			RevWithLine = Shape.FromId("RevWithLine");
			RevWithCirc = Shape.FromId("RevWithCirc");
			BackSlash = Shape.FromId("BackSlash");
			Slash = Shape.FromId("Slash");
			DefaultFlow = Shape.FromId("DefaultFlow");
			CenteredCircle = Shape.FromId("CenteredCircle");

			// Each shape is looked up again by its id rather than read from the properties above.
			// A shape assigned to a property later is therefore not flagged here.
			foreach (string shapeName in HeadShapes)
				if (!"None".Equals(shapeName))   // ArrowHeads.None is null
					Shape.FromId(shapeName).IsArrowhead = true;
		}

		/// <summary>
		/// A name's position in this array is its old numeric arrowhead id, read by
		/// HeadShapeFromOldId. Reordering or removing entries changes what stored ids mean, so add
		/// new names only at the end.
		/// </summary>
		internal static string[] HeadShapes =
		{
			"None", "Arrow", "Triangle", "Circle", "Tetragon", "Rhombus", "BowArrow", 
			"PointerArrow", "PentagonArrow", "DoubleArrow", "Reversed", "RevTriangle", 
			"Quill", "RevWithLine", "RevWithCirc", "BackSlash", "Slash",
			"DefaultFlow", "CenteredCircle"
		};

		/// <summary>
		/// Gets or sets the <see cref="Shape">Shape</see> object for no arrowhead.
		/// </summary>
		public static Shape None { get; set; }

		/// <summary>
		/// Gets or sets the <see cref="Shape">Shape</see> object for angled arrowhead.
		/// </summary>
		public static Shape Arrow { get; set; }

		/// <summary>
		/// Gets or sets the <see cref="Shape">Shape</see> object for triangle arrowhead.
		/// </summary>
		public static Shape Triangle { get; set; }

		/// <summary>
		/// Gets or sets the <see cref="Shape">Shape</see> object for circle arrowhead.
		/// </summary>
		public static Shape Circle { get; set; }

		/// <summary>
		/// Gets or sets the <see cref="Shape">Shape</see> object for square arrowhead.
		/// </summary>
		public static Shape Tetragon { get; set; }

		/// <summary>
		/// Gets or sets the <see cref="Shape">Shape</see> object for rhombus arrowhead.
		/// </summary>
		public static Shape Rhombus { get; set; }

		/// <summary>
		/// Gets or sets the <see cref="Shape">Shape</see> object for bow arrowhead.
		/// </summary>
		public static Shape BowArrow { get; set; }

		/// <summary>
		/// Gets or sets the <see cref="Shape">Shape</see> object for pointer arrowhead.
		/// </summary>
		public static Shape PointerArrow { get; set; }

		/// <summary>
		/// Gets or sets the <see cref="Shape">Shape</see> object for pentagon arrowhead.
		/// </summary>
		public static Shape Pentagon { get; set; }

		/// <summary>
		/// Gets or sets the <see cref="Shape">Shape</see> object for double arrowhead.
		/// </summary>
		public static Shape DoubleArrow { get; set; }

		/// <summary>
		/// Gets or sets the <see cref="Shape">Shape</see> object for flipped-over arrowhead.
		/// </summary>
		public static Shape Reversed { get; set; }

		/// <summary>
		/// Gets or sets the <see cref="Shape">Shape</see> object for reversed triangle arrowhead.
		/// </summary>
		public static Shape RevTriangle { get; set; }

		/// <summary>
		/// Gets or sets the <see cref="Shape">Shape</see> object for rounded arrowhead.
		/// </summary>
		public static Shape Quill { get; set; }

		/// <summary>
		/// Gets or sets the <see cref="Shape">Shape</see> object for reverted arrowhead with filled interior.
		/// </summary>
		public static Shape RevWithLine { get; set; }

		/// <summary>
		/// Gets or sets the <see cref="Shape">Shape</see> object for reverted arrowhead with 
		/// filled interior kept inside it's bounds.
		/// </summary>
		public static Shape RevWithCirc { get; set; }

		/// <summary>
		/// Gets or sets the <see cref="Shape">Shape</see> object for flipped slash arrowhead.
		/// </summary>
		public static Shape BackSlash { get; set; }

		/// <summary>
		/// Gets or sets the <see cref="Shape">Shape</see> object for slash arrowhead.
		/// </summary>
		public static Shape Slash { get; set; }

		/// <summary>
		/// Gets or sets the <see cref="Shape">Shape</see> object for default flow symbol.
		/// </summary>
		public static Shape DefaultFlow { get; set; }

		/// <summary>
		/// Gets or sets the <see cref="Shape">Shape</see> object for circle arrowhead with vertical line at its base.
		/// </summary>
		public static Shape CenteredCircle { get; set; }

		/// <summary>
		/// Returns the shape of an arrowhead based on its index.
		/// </summary>
		/// <param name="id">Arrowhead index.</param>
		/// <returns>Shape of the arrowhead.</returns>
		internal static Shape HeadShapeFromOldId(int id)
		{
			// The id indexes HeadShapes directly, e.g. 0 is "None", 1 is "Arrow" and 18 is
			// "CenteredCircle". Any id outside 0..18 throws IndexOutOfRangeException.
			return Shape.FromId(HeadShapes[id]);
		}
	}
}
