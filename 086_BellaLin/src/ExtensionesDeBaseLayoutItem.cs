/*
 * Converts DevExpress docking trees back from saved ValmeZo layouts. Terminals flattens a tree
 * into its leaf panels. LoadLayout empties the manager's root and refills it, with LoadItems and
 * CreateItem calling each other once per nesting level.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using DevExpress.Xpf.Docking;
using ValmeZo;
using Sydadex.Sql;

namespace BellaLin
{
	public static class ExtensionesDeBaseLayoutItem
	{
		/// <summary>
		/// Walks depth-first and lazily, so a group [A, group[B, C]] yields A, B, C. Any item that
		/// is not a LayoutGroup is cast to LayoutPanel, so a leaf of another type throws during
		/// enumeration.
		/// </summary>
		public static IEnumerable<LayoutPanel> Terminals(this BaseLayoutItem item)
		{
			if (item is LayoutGroup)
			{
				var group = (LayoutGroup)item;
				foreach (var i in group.Items)
				{
					foreach (var j in Terminals(i))
					{
						yield return j;
					}
				}
			}
			else
			{
				yield return (LayoutPanel)item;
			}
		}

		/// <summary>
		/// Rebuilds the manager's root group from a saved layout (the reverse of
		/// ExtensionesDeLayout.Load): each Terminal layout becomes the item that crearPanel makes
		/// for its panel, each group a group of the same orientation.
		/// </summary>
		public static void LoadLayout(DockLayoutManager manager, ILayout layout, Func<IPanel, BaseLayoutItem> crearPanel)
		{
			var root = manager.LayoutRoot;
			// The root is emptied even when layout is null, which leaves the manager with no
			// items.
			root.Items.Clear();
			if (layout != null)
			{
				LoadItems(root, layout, crearPanel);
			}
		}

		private static void LoadItems(LayoutGroup group, ILayout layout, Func<IPanel, BaseLayoutItem> crearPanel)
		{
			// Every orientation other than Vertical maps to Horizontal, including Tabbed and
			// Terminal.
			group.Orientation = layout.Orientation == LayoutOrientation.Vertical ? Orientation.Vertical : Orientation.Horizontal;
			foreach (var i in layout.Items.EmptyIfNull())
			{
				group.Items.Add(CreateItem(i, crearPanel));
			}
		}

		private static BaseLayoutItem CreateItem(ILayout layout, Func<IPanel, BaseLayoutItem> crearPanel)
		{
			BaseLayoutItem item;
			if (layout.Orientation == LayoutOrientation.Terminal)
			{
				item = crearPanel(layout.Panel);
			}
			else
			{
				var group = layout.Orientation == LayoutOrientation.Tabbed ? new TabbedGroup() : new LayoutGroup();
				LoadItems(group, layout, crearPanel);
				item = group;
			}
			// Empty sizes keep the item's defaults. Set sizes are parsed from strings such as
			// those GridLength.ToString writes in ExtensionesDeLayout.Load.
			var converter = new GridLengthConverter();
			if (!string.IsNullOrEmpty(layout.ItemWidth))
			{
				item.ItemWidth = (GridLength)converter.ConvertFromInvariantString(layout.ItemWidth);
			}
			if (!string.IsNullOrEmpty(layout.ItemHeight))
			{
				item.ItemHeight = (GridLength)converter.ConvertFromInvariantString(layout.ItemHeight);
			}
			return item;
		}
	}
}
