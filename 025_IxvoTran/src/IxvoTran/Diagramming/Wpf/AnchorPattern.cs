using System;
using System.Collections;
using System.Collections.Generic;
using IxvoTran.Json.Wpf;

namespace IxvoTran.Diagramming.Wpf
{
	// AnchorPattern stands in no WPF copy (099 holds a GDI+ port); written from its WPF callers:
	// the nodes and ConnectionPoint (Points), and the JSON, XML and legacy readers (FromId,
	// forceId, GetRegisteredPattern by index, SaveToJson/LoadFromJson). The standard
	// patterns are the ones 099's port registers.
	/// <summary>
	/// A set of anchor points that can be assigned to nodes.
	/// </summary>
	public class AnchorPattern
	{
		/// <summary>
		/// Initializes a new instance of the AnchorPattern class without points.
		/// </summary>
		public AnchorPattern()
			: this(new AnchorPointCollection())
		{
		}

		/// <summary>
		/// Initializes a new instance of the AnchorPattern class with the specified points.
		/// </summary>
		public AnchorPattern(AnchorPointCollection points)
		{
			this.points = points;
			id = "";
		}

		/// <summary>
		/// Initializes a new instance of the AnchorPattern class with the specified points.
		/// </summary>
		public AnchorPattern(AnchorPoint[] points)
			: this(new AnchorPointCollection(points))
		{
		}

		/// <summary>
		/// Initializes a new instance of the AnchorPattern class and registers it under the
		/// specified id.
		/// </summary>
		public AnchorPattern(AnchorPoint[] points, string patternId)
			: this(points)
		{
			forceId(patternId);
		}

		/// <summary>Gets the anchor points of the pattern.</summary>
		public AnchorPointCollection Points
		{
			get { return points; }
		}

		/// <summary>Gets the id the pattern is registered under; empty for unregistered ones.</summary>
		public string Id
		{
			get { return id; }
		}

		/// <summary>
		/// Sets the pattern's id and registers it under that id.
		/// </summary>
		internal void forceId(string patternId)
		{
			id = patternId ?? "";
			if (id != "")
				registry[id] = this;
		}

		/// <summary>
		/// Returns the pattern registered under the specified id, or null.
		/// </summary>
		public static AnchorPattern FromId(string patternId)
		{
			EnsureStandard();
			AnchorPattern pattern;
			return patternId != null && registry.TryGetValue(patternId, out pattern) ? pattern : null;
		}

		/// <summary>
		/// Returns the standard pattern with the specified index, or null.
		/// </summary>
		public static AnchorPattern GetRegisteredPattern(int index)
		{
			EnsureStandard();
			return index >= 0 && index < standard.Length ? standard[index] : null;
		}

		/// <summary>
		/// Returns the index of the pattern among the standard patterns, or -1.
		/// </summary>
		internal int GetRegisteredIndex()
		{
			EnsureStandard();
			return Array.IndexOf(standard, this);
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

		/// <summary>
		/// Replaces the pattern's points with copies of another pattern's.
		/// </summary>
		public void CopyFrom(AnchorPattern pattern)
		{
			points = new AnchorPointCollection();
			foreach (AnchorPoint point in pattern.points)
				points.Add(point.Clone());
		}

		/// <summary>
		/// Saves the pattern's points into a JSON object.
		/// </summary>
		internal virtual void SaveToJson(JsonObject obj, JsonPersistContext context)
		{
			ArrayList list = new ArrayList();
			foreach (AnchorPoint point in points)
				list.Add(context.WriteAnchorPoint(point));
			obj.Add("points", new JsonValue(list));
		}

		/// <summary>
		/// Loads the pattern's points from a JSON object.
		/// </summary>
		internal virtual void LoadFromJson(JsonObject obj, JsonPersistContext context)
		{
			points = new AnchorPointCollection();
			if (obj.GetValue("points") == null)
				return;
			foreach (object item in obj["points"].ToArrayList())
			{
				AnchorPoint point = context.ReadAnchorPoint(new JsonValue(item));
				if (point != null)
					points.Add(point);
			}
		}

		private AnchorPointCollection points;
		private string id;
		private static readonly Dictionary<string, AnchorPattern> registry = new Dictionary<string, AnchorPattern>();
		private static AnchorPattern[] standard;
	}
}
