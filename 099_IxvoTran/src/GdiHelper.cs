/*
 * Unwraps the GDI+ Graphics behind an IGraphics, returning null for any other implementation, and
 * holds two platform flags computed once when the class is initialized.
 */
using System;
using System.Drawing;
using System.Linq;
using IxvoTran.Drawing;

static class GdiHelper
{
	internal static Graphics GetGraphics(IGraphics gr)
	{
		if (gr is GdiGraphics)
			return (gr as GdiGraphics).Graphics;
		return null;
	}

	internal static readonly bool HasRuntimeType = Type.GetType(StringDecoder.Lookup(52393)) != null;
	internal static readonly bool IsWindows = Environment.OSVersion.Platform != PlatformID.Unix;
}
