/*
 * Hands an ILayoutItem to handlers, which report a length back through Length; the length stays
 * zero unless a handler sets it.
 */
using System;

internal class ItemLengthEventArgs : EventArgs
{

	private ILayoutItem data;

	private int lenth;

	public ItemLengthEventArgs(ILayoutItem data)
	{
		this.data = data;
	}

	public ILayoutItem Item { get { return this.data; } }

	public int Length { get { return this.lenth; } set { this.lenth = value; } }

}
