using System;

// Stand in no file; written from the annotations that name them: [Marker(ItemKind.X)] on classes
// of the layout engine and [ThreadSafetyLevel(ThreadSafety.Unsafe)] on GroupLayout. Neither is
// read at run time.

/// <summary>
/// Tags a class of the layout engine with the kind of item it belongs to.
/// </summary>
[AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct | AttributeTargets.Interface | AttributeTargets.Enum | AttributeTargets.Delegate)]
internal sealed class MarkerAttribute : Attribute
{
	/// <summary>Initializes the attribute with the item kind.</summary>
	public MarkerAttribute(ItemKind kind)
	{
		Kind = kind;
	}

	/// <summary>Gets the item kind.</summary>
	public ItemKind Kind { get; private set; }
}

/// <summary>
/// How a class may be used from several threads.
/// </summary>
internal enum ThreadSafety
{
	/// <summary>Instances must not be shared between threads.</summary>
	Unsafe,

	/// <summary>Instances may be shared between threads.</summary>
	Safe
}

/// <summary>
/// Documents how a class may be used from several threads.
/// </summary>
[AttributeUsage(AttributeTargets.Class)]
internal sealed class ThreadSafetyLevelAttribute : Attribute
{
	/// <summary>Initializes the attribute with the level.</summary>
	public ThreadSafetyLevelAttribute(ThreadSafety level)
	{
		Level = level;
	}

	/// <summary>Gets the level.</summary>
	public ThreadSafety Level { get; private set; }
}
