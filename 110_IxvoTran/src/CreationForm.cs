using System;
using System.Linq;
using System.Data;
using System.Drawing;
using System.Drawing.Imaging;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using IxvoTran.Drawing;
using IxvoTran.Scheduling;
using IxvoTran.Scheduling.WinForms;
using IxvoTran.UI.WinForms;
using SolidBrush = System.Drawing.SolidBrush;

[ItemViewer(typeof(ProxyItemViewer))]
class ProxyItem : Item
{
	/// <summary>
	/// The wrapped item; the copied fields reach it only through PushChangesToInner.
	/// </summary>
	private Item inner;
	private DateTime	startTime, endTime;
	private bool				allDayEvent;
	private Location		location;
	private Task				task;
	private ContactCollection contacts;
	private ResourceCollection resources;
	private string id;

	public ProxyItem(Item item, Calendar calendar)
	{
		inner = item;
		startTime = item.StartTime;
		endTime = item.EndTime;
		allDayEvent = item.AllDayEvent;
		location = item.Location;
		task = item.Task;

		// Fresh collections let contacts and resources be added or removed on the proxy without
		// touching the wrapped item's collections; the Contact and Resource objects themselves are
		// shared.
		contacts = new ContactCollection();
		foreach (Contact contact in item.Contacts)
			contacts.Add(contact);

		resources = new ResourceCollection();
		foreach (Resource resource in item.Resources)
			resources.Add(resource);

		// The proxy gets its own newly generated Id, so it is distinct from the wrapped item's Id.
		id = IdGenerator.NewIdWithPrefix(StringResources.GetString(20914));

		// Lane state moves from the wrapped item to the proxy here and back again at the end of
		// PushChangesToInner, so the proxy starts in the same lane.
		LaneState proxyState = calendar.GetLaneState(this);
		LaneState innerState = calendar.GetLaneState(item);
		proxyState.CopyFrom(innerState);
	}

	public override object Clone()
	{
		return null;
	}

	/// <summary>
	/// Each value is assigned only when it differs, so the wrapped item's setters run only for real
	/// edits.
	/// </summary>
	public void PushChangesToInner(Calendar calendar)
	{
		if (inner.StartTime != startTime)
			inner.StartTime = startTime;

		if (inner.EndTime != endTime)
			inner.EndTime = endTime;

		if (inner.AllDayEvent != allDayEvent)
			inner.AllDayEvent = allDayEvent;

		if (inner.Location != location)
			inner.Location = location;

		if (inner.Task != task)
			inner.Task = task;

		// Contacts count as changed when the counts differ or any position holds a different
		// entry, so order matters: wrapped [A,B] against proxy [B,A] matches on count, differs at
		// i=0, and the wrapped list is cleared and refilled as [B,A].
		bool changed = false;
		if (inner.Contacts.Count != contacts.Count)
			changed = true;
		else
			for (int i = 0; i < inner.Contacts.Count; i++)
				if (inner.Contacts[i] != contacts[i])
				{
					changed = true;
					break;
				}

		if (changed)
		{
			inner.Contacts.Clear();
			foreach (Contact contact in contacts)
				inner.Contacts.Add(contact);
		}

		// The flag is reset because it is reused for the resource comparison.
		changed = false;
		if (inner.Resources.Count != resources.Count)
			changed = true;
		else
			for (int i = 0; i < inner.Resources.Count; i++)
				if (inner.Resources[i] != resources[i])
				{
					changed = true;
					break;
				}

		if (changed)
		{
			inner.Resources.Clear();
			foreach (Resource resource in resources)
				inner.Resources.Add(resource);
		}

		LaneState innerState = calendar.GetLaneState(inner);
		LaneState proxyState = calendar.GetLaneState(this);
		innerState.CopyFrom(proxyState);
	}

	// Properties
	public override ContactCollection Contacts
	{
		get { return contacts; }
	}

	public override ResourceCollection Resources
	{
		get { return resources; }
	}

	public override Location Location
	{
		get	{ return location; }
		set	{ location = value; }
	}

	public override Task Task
	{
		get { return task; }
		set { task = value; }
	}

	public override string Id
	{
		get { return id; }
		set { id = value; }
	}

	/// <summary>
	/// Locked and the Allow properties below write directly to the wrapped item and take effect at
	/// once, without PushChangesToInner.
	/// </summary>
	public override bool Locked
	{
		get { return inner.Locked; }
		set	{ inner.Locked = value; }
	}

	public override DateTime StartTime
	{
		get { return startTime; }
		set { startTime = value; }
	}

	public override DateTime EndTime
	{
		get { return endTime; }
		set { endTime = value; }
	}

	public override bool AllowChangeStart
	{
		get { return inner.AllowChangeStart; }
		set { inner.AllowChangeStart = value; }
	}

	public override bool AllowChangeEnd
	{
		get { return inner.AllowChangeEnd; }
		set { inner.AllowChangeEnd = value; }
	}

	public override bool AllowMove
	{
		get { return inner.AllowMove; }
		set { inner.AllowMove = value; }
	}

	public override bool AllDayEvent
	{
		get { return allDayEvent; }
		set { this.allDayEvent = value; }
	}

	public override string HeaderText
	{
		get { return inner.HeaderText; }
		set { inner.HeaderText = value; }
	}

	public override string DescriptionText
	{
		get { return inner.DescriptionText; }
		set { inner.DescriptionText = value; }
	}

	public override IxvoTran.Scheduling.Reminder Reminder
	{
		get { return inner.Reminder; }
		set { inner.Reminder = value; }
	}

	public override IxvoTran.Scheduling.Style Style
	{
		get { return inner.Style; }
		set { inner.Style = value; }
	}

	public override IxvoTran.Scheduling.Style SelectedStyle
	{
		get { return inner.SelectedStyle; }
		set { inner.SelectedStyle = value; }
	}

	public override IxvoTran.Scheduling.Style PointedStyle
	{
		get { return inner.PointedStyle; }
		set { inner.PointedStyle = value; }
	}

	public override IxvoTran.Scheduling.Style PointedSelectedStyle
	{
		get { return inner.PointedSelectedStyle; }
		set { inner.PointedSelectedStyle = value; }
	}

	public override bool Visible
	{
		// Not supported here
		get { return true; }
		set { }
	}

	public override object Tag
	{
		get { return inner.Tag; }
		set { inner.Tag = value; }
	}

	// Internals
	internal override bool AffectsLayout
	{
		get { return false; }
	}

	internal override bool IsAffectedByLayout
	{
		get { return false; }
	}

	internal override bool AlwaysOnTop
	{
		get { return true; }
	}

	internal override bool HideShadow
	{
		get { return true; }
	}

	internal override bool HideAdornments
	{
		get { return true; }
	}

	internal Item Inner
	{
		get { return inner; }
	}

}

class ProxyItemViewer : IItemViewer
{
	/// <summary>
	/// Returns without drawing for items that are not proxies, for non-GDI graphics and for empty
	/// bounds.
	/// </summary>
	public void Draw(ItemDrawContext c)
	{
		ProxyItem auxItem = c.Item as ProxyItem;
		if (auxItem == null)
			return;

		Item item = auxItem.Inner;

		GdiGraphics gdiGraph = c.Graphics as GdiGraphics;
		if (gdiGraph == null)
			return;

		Graphics g = gdiGraph.Graphics;
		if (g == null)
			return;

		Rectangle r = c.Bounds;

		// Skipping empty bounds also keeps the Bitmap constructor in the Transparent branch from
		// receiving a zero size, which would throw.
		if (c.Bounds.Width <= 0 || c.Bounds.Height <= 0)
			return;

		if (c.Calendar.ItemModificationStyle == ItemModificationStyle.SolidOutline)
		{
			ControlPaint.DrawBorder(g, r, c.Style.LineColor, ButtonBorderStyle.Solid);
			return;
		}
		else if (c.Calendar.ItemModificationStyle == ItemModificationStyle.DashOutline)
		{
			ControlPaint.DrawBorder(g, r, c.Style.LineColor, ButtonBorderStyle.Dashed);
			return;
		}
		else if (c.Calendar.ItemModificationStyle == ItemModificationStyle.Black)
		{
			// Alpha 70 of 255 gives a black overlay at roughly 27 percent opacity.
			SolidBrush brush = new SolidBrush(Color.FromArgb(70, Color.Black));
			g.FillRectangle(brush, r);
			brush.Dispose();
			return;
		}
		else if (c.Calendar.ItemModificationStyle == ItemModificationStyle.Transparent)
		{
			// Creating buffer bitmap and fading it to the destination
			Bitmap buffer = new Bitmap(c.Bounds.Width, c.Bounds.Height, g);
			// The translation maps the item's bounds onto the bitmap origin; with bounds at
			// (100,40), that point lands at (0,0) in the buffer.
			GdiGraphics imageGraphics = new GdiGraphics(Graphics.FromImage(buffer));
			imageGraphics.TranslateTransform(-c.Bounds.X, -c.Bounds.Y);

			Painter p = new Painter(imageGraphics, c.Calendar.ImageList);
			IItemViewer viewer = null;

			// First check for custom item viewer
			ItemViewerAttribute attribute = Attribute.GetCustomAttribute(item.GetType(), typeof(ItemViewerAttribute)) as ItemViewerAttribute;
			// The viewer for the wrapped item is chosen from its own ItemViewer attribute, trying
			// a parameterless constructor first and then one taking a Painter.
			if (attribute != null)
			{
				Type vt = attribute.ResolveViewerType();
				if (vt != null && vt.GetInterface(nameof(IItemViewer)) != null)
				{
					ConstructorInfo ctr = vt.GetConstructor(Type.EmptyTypes);
					if (ctr != null)
						viewer = ctr.Invoke(new object[0]) as IItemViewer;
					if (viewer == null)
					{
						// Try finding constructor with single Painter argument
						ctr = vt.GetConstructor(new Type[] { typeof(Painter) });
						if (ctr != null)
							viewer = ctr.Invoke(new object[] { p }) as IItemViewer;
					}
				}
			}
			// Without a usable attribute viewer, the resource view uses a PainterItemViewer and
			// other views use a DefaultItemViewer.
			if (viewer == null)
			{
				// No custom viewer, choose by the current view
				if (c.Calendar.CurrentView == CalendarView.ResourceView)
					viewer = new PainterItemViewer(p);
				else
					viewer = new DefaultItemViewer(p);
			}

			// Create context and draw into bitmap graphics
			ItemDrawContext ctx = new ItemDrawContext(
				c.Calendar, item, imageGraphics, c.Bounds, c.Style,
				c.IsAllDayEvent, c.IsHorizontal, c.StartsHere, c.EndsHere, c.IsMilestone, c.Pointed, c.FillBrush);

			// The wrapped item is drawn with the proxy's bounds, style and flags.
			viewer.Draw(ctx);

			ImageAttributes fa = new ImageAttributes();
			ColorMatrix fm = new ColorMatrix();
			// Matrix33 scales the alpha channel while the rest of the identity matrix is kept, so
			// each pixel is drawn at 40 percent of its own alpha.
			fm.Matrix33 = 0.4f;
			fa.SetColorMatrix(fm);

			// Fade it to the background
			g.DrawImage(buffer,
				new Rectangle(c.Bounds.X, c.Bounds.Y, buffer.Width, buffer.Height),
				0, 0, buffer.Width, buffer.Height,
				GraphicsUnit.Pixel, fa);

			// Dispose of unused resources
			fa.Dispose();
			// The graphics wrapper is disposed before the bitmap it draws into.
			imageGraphics.Dispose();
			buffer.Dispose();
		}
	}
};
