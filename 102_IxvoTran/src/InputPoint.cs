/*
 * Holds one mouse action with its raw and normalized coordinates, each kept in its own field with
 * plain get and set access and no conversion between the two pairs.
 */
using System;

internal sealed class InputPoint
{
	float normalizedY;
	float normalizedX;
	float rawY;
	float rawX;
	MouseAction action;

	public InputPoint()
	{
	}

	public MouseAction Action
	{
		get { return action; }
		set { action = value; }
	}

	public float X
	{
		get { return rawX; }
		set { rawX = value; }
	}

	public float Y
	{
		get { return rawY; }
		set { rawY = value; }
	}

	public float NormalizedX
	{
		get { return normalizedX; }
		set { normalizedX = value; }
	}

	public float NormalizedY
	{
		get { return normalizedY; }
		set { normalizedY = value; }
	}

	/// <summary>
	/// Builds a new PointF from the normalized pair on each read, so the raw X and Y are not
	/// included.
	/// </summary>
	public System.Drawing.PointF NormalizedLocation
	{
		get { return new System.Drawing.PointF(normalizedX, normalizedY); }
	}
}
