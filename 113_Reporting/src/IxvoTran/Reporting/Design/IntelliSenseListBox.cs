/*
 * Shows an owner-drawn completion list for an expression editor. One of the Populate overloads
 * fills it with sorted IntelliSenseListBoxItem entries, and Prefix moves the selection as the user
 * types. A double-click raises Confirm so the owner can act on the chosen entry. Clicks hand focus
 * back to the parent control, and painting uses ImageList, so it must be assigned before items are
 * drawn.
 */
namespace IxvoTran.Reporting.Design
{
	using System;
	using System.Collections.Generic;
	using System.ComponentModel;
	using System.Reflection;
	using System.Windows.Forms;
	using System.Drawing;
	using IxvoTran.Reporting;

	[ToolboxItem(false)]
	internal class IntelliSenseListBox : ListBox
	{
		public IntelliSenseListBox()
		{
			// Owner drawing with a fixed 16-pixel row height lets OnDrawItem paint an icon column
			// next to each entry.
			this.DrawMode = DrawMode.OwnerDrawFixed;
			this.ItemHeight = 16;

			this.Font = new Font("Tahoma", 8f);
			this.Cursor = Cursors.Default;
			this.BorderStyle = BorderStyle.None;
		}

		protected override void OnDoubleClick(EventArgs e)
		{
			base.OnDoubleClick(e);
			OnConfirm(EventArgs.Empty);
		}

		protected override void OnClick(EventArgs e)
		{
			base.OnClick(e);
			// Returning focus to the parent keeps keystrokes going to the editor while a click
			// only changes the selection.
			Parent.Focus();
		}

		protected override void OnDrawItem(DrawItemEventArgs e)
		{
			Rectangle r = e.Bounds;
			// The highlight starts after the icon column plus a 2-pixel gap, so icons are never
			// covered by the selection colour.
			r.X += (this.imageList.ImageSize.Width + 2);
			r.Width -= (this.imageList.ImageSize.Width + 2);

			bool selected = (e.State & DrawItemState.Selected) == DrawItemState.Selected;
			if (selected)
				e.Graphics.FillRectangle(SystemBrushes.Highlight, r);
			else
				e.Graphics.FillRectangle(SystemBrushes.Window, r);

			if (e.Index < 0)
				return;
			IntelliSenseListBoxItem item = this.Items[e.Index] as IntelliSenseListBoxItem;

			Rectangle b = e.Bounds;
			SolidBrush brush = new SolidBrush(e.ForeColor);
			Size imageSize = imageList.ImageSize;
			// An ImageIndex of -1 means no icon, and the text then starts at the left edge instead
			// of after the icon column.
			if ((int)item.ImageIndex != -1)
			{
				imageList.Draw(e.Graphics, b.Left, b.Top, (int)item.ImageIndex);
				e.Graphics.DrawString(item.Text, e.Font, brush, b.Left + imageSize.Width + 2, b.Top);
			}
			else
				e.Graphics.DrawString(item.Text, e.Font, brush, b.Left, b.Top);
			brush.Dispose();

			if (selected)
				ControlPaint.DrawFocusRectangle(e.Graphics, r, SystemColors.Highlight, SystemColors.Highlight);

			base.OnDrawItem (e);
		}

		protected virtual void OnConfirm(EventArgs e)
		{
			if (Confirm != null)
				Confirm(this, e);
		}

		public void Populate(Type type)
		{
			this.Items.Clear();

			List<IntelliSenseListBoxItem> items = new List<IntelliSenseListBoxItem>();
			foreach (PropertyInfo pi in type.GetProperties())
			{
				MethodInfo mi = pi.GetGetMethod();
				if (mi == null)
					continue;
				if (!mi.IsPublic)
					continue;
				
				// Properties without EditorBrowsable are listed, while those marking it with any
				// state other than Always are left out.
				object[] atts = pi.GetCustomAttributes(typeof(EditorBrowsableAttribute), false);
				if (atts.Length > 0)
				{
					EditorBrowsableAttribute att = atts[0] as EditorBrowsableAttribute;
					if (att == null || att.State != EditorBrowsableState.Always)
						continue;
				}

				items.Add(new IntelliSenseListBoxItem(
					pi.Name, pi, (int) ImageIndex.Property));
			}

			// Sorting uses the items' own comparison, and the first entry is then selected if
			// there is one.
			items.Sort();

			this.Items.AddRange(items.ToArray());

			if (Items.Count > 0)
				this.SelectedIndex = 0;
		}

		/// <summary>
		/// functions must not be null, while dataMembers and reportParameters may be. Entries get
		/// separate icons for methods, data members, the keyword "this" and parameters.
		/// </summary>
		public void Populate(MethodInfo[] functions, PropertyDescriptorCollection dataMembers,
			List<ReportParameter> reportParameters)
		{
			this.Items.Clear();

			List<IntelliSenseListBoxItem> items = new List<IntelliSenseListBoxItem>();
			for (int i = 0; i < functions.Length; i++)
			{
				MethodInfo mi = functions[i];
				items.Add(new IntelliSenseListBoxItem(
					mi.Name, mi, (int) ImageIndex.Method));
			}

			if (dataMembers != null)
			{
				for (int i = 0; i < dataMembers.Count; i++)
				{
					PropertyDescriptor pd = dataMembers[i];
					items.Add(new IntelliSenseListBoxItem(
						pd.Name, pd, (int) ImageIndex.DataMember));
				}
			}

			items.Add(new IntelliSenseListBoxItem(
				"this", null, (int) ImageIndex.Keyword));

			if (reportParameters != null)
			{
				for (int i = 0; i < reportParameters.Count; i++)
				{
					ReportParameter p = reportParameters[i];
					// Parameters with no name are skipped, and the rest are listed as
					// "Parameters.Name" with the property icon.
					if (string.IsNullOrEmpty(p.Name))
						continue;

					items.Add(new IntelliSenseListBoxItem(
						"Parameters." + p.Name, p, (int) ImageIndex.Property));
				}
			}

			items.Sort();

			this.Items.AddRange(items.ToArray());

			if (Items.Count > 0)
				this.SelectedIndex = 0;
		}

		public void Prefix(string prefix)
		{
			// FindString matches the first item that starts with the text, ignoring case. With no
			// match, the current selection is kept.
			int index = this.FindString(prefix);
			if (index != -1)
				this.SelectedIndex = index;
		}

		public ImageList ImageList
		{
			get { return imageList; }
			set { this.imageList = value; }
		}

		public event EventHandler Confirm;

		private ImageList imageList;
	}
}
