using System.Collections.Generic;
using System.IO;

namespace IxvoTran.Diagramming
{
	/// <summary>
	/// A set of anchor points that can be given to nodes. Patterns with an id are kept in a
	/// registry (FromId); a few standard patterns are predefined and saved by their index.
	/// Written from its callers (PersistContext, DiagramLoader, TableConnectionPoint, nodes).
	/// </summary>
	public class AnchorPattern : IPersists
	{
		private AnchorPointCollection points;
		private string id;

		private static readonly Dictionary<string, AnchorPattern> registry = new Dictionary<string, AnchorPattern>();
		private static AnchorPattern[] standard;

		/// <summary>
		/// Initializes a new empty pattern.
		/// </summary>
		public AnchorPattern()
			: this(new AnchorPointCollection())
		{
		}

		/// <summary>
		/// Initializes a new pattern with the specified points.
		/// </summary>
		public AnchorPattern(AnchorPointCollection points)
		{
			this.points = points;
			this.id = "";
		}

		/// <summary>
		/// Initializes a new pattern with the specified points.
		/// </summary>
		public AnchorPattern(AnchorPoint[] points)
			: this(new AnchorPointCollection(points))
		{
		}

		/// <summary>
		/// Initializes a new empty pattern and registers it under the specified id (the web
		/// converter fills its points after creating it).
		/// </summary>
		public AnchorPattern(string patternId)
			: this()
		{
			SetPatternId(patternId);
		}

		/// <summary>
		/// Initializes a new pattern and registers it under the specified id.
		/// </summary>
		public AnchorPattern(AnchorPoint[] points, string patternId)
			: this(points)
		{
			SetPatternId(patternId);
		}

		/// <summary>
		/// Gets the anchor points of the pattern.
		/// </summary>
		public AnchorPointCollection Points
		{
			get { return points; }
		}

		/// <summary>
		/// Gets the id the pattern is registered under; empty for unregistered patterns.
		/// </summary>
		public string Id
		{
			get { return id; }
		}

		/// <summary>
		/// Gives the pattern an id and registers it under it.
		/// </summary>
		public void SetPatternId(string patternId)
		{
			id = patternId ?? "";
			if (id != "")
				registry[id] = this;
		}

		/// <summary>
		/// Replaces the points of this pattern with copies of another pattern's.
		/// </summary>
		public void CopyFrom(AnchorPattern pattern)
		{
			points = new AnchorPointCollection();
			foreach (AnchorPoint point in pattern.points)
				points.Add(point.Clone());
		}

		/// <summary>
		/// Returns the pattern registered under the id, or null.
		/// </summary>
		public static AnchorPattern FromId(string patternId)
		{
			EnsureStandard();
			AnchorPattern pattern;
			return patternId != null && registry.TryGetValue(patternId, out pattern) ? pattern : null;
		}

		/// <summary>
		/// Returns the standard pattern with the specified index: 0 decision with two inputs and
		/// two outputs, 1 decision with one input and three outputs, 2 links entering on the left
		/// and leaving on the right, 3 links entering at the top and leaving at the bottom.
		/// </summary>
		public static AnchorPattern BuildStandardPattern(int index)
		{
			EnsureStandard();
			return index >= 0 && index < standard.Length ? standard[index] : null;
		}

		/// <summary>
		/// Returns the standard pattern with the specified index (see BuildStandardPattern).
		/// </summary>
		internal static AnchorPattern bzy(int index)
		{
			return BuildStandardPattern(index);
		}

		/// <summary>
		/// Returns the index of the pattern among the standard patterns, or -1.
		/// </summary>
		internal int cac()
		{
			EnsureStandard();
			return System.Array.IndexOf(standard, this);
		}

		private static void EnsureStandard()
		{
			if (standard != null)
				return;
			standard = new AnchorPattern[]
			{
				new AnchorPattern(new AnchorPoint[] {
					new AnchorPoint(50, 0, true, false), new AnchorPoint(0, 50, true, false),
					new AnchorPoint(100, 50, false, true), new AnchorPoint(50, 100, false, true) }),
				new AnchorPattern(new AnchorPoint[] {
					new AnchorPoint(50, 0, true, false), new AnchorPoint(0, 50, false, true),
					new AnchorPoint(100, 50, false, true), new AnchorPoint(50, 100, false, true) }),
				new AnchorPattern(new AnchorPoint[] {
					new AnchorPoint(0, 50, true, false), new AnchorPoint(100, 50, false, true) }),
				new AnchorPattern(new AnchorPoint[] {
					new AnchorPoint(50, 0, true, false), new AnchorPoint(50, 100, false, true) })
			};
		}

		int IPersists.GetClassId()
		{
			return 38;
		}

		void IPersists.SaveTo(BinaryWriter writer, PersistContext context)
		{
			context.SaveObject(points);
		}

		void IPersists.LoadFrom(BinaryReader reader, PersistContext context)
		{
			points = (AnchorPointCollection)context.LoadObject();
		}

		void IPersists.SetReference(int refId, object target, PersistContext context)
		{
		}
	}
}
