using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using IxvoTran.Json;

namespace IxvoTran.Diagramming.Lanes
{
	/// <summary>
	/// A row or column header of a lane grid: its title, its size across the grid (a row's
	/// height, a column's width) and its style. Written from its callers (Lanes.Grid, Diagram's
	/// class registry, which registers it as "LaneHeader", and HeaderEventArgs), after the header
	/// of 139's Silverlight lane grid.
	/// </summary>
	public class Header : IPersists
	{
		private string title = "";
		private float size;
		private Style style;
		private bool rotateTitle;
		private Color titleColor;
		private ResizeType resizeType;
		private HeaderCollection subHeaders;
		internal Grid grid;

		/// <summary>
		/// Initializes a new header with no title.
		/// </summary>
		public Header()
			: this("")
		{
		}

		/// <summary>
		/// Initializes a new header with the specified title.
		/// </summary>
		public Header(string title)
		{
			this.title = title ?? "";
			size = 40;
			style = new Style();
			style.Changed += OnStyleChanged;
		}

		private void OnStyleChanged(object sender, EventArgs e)
		{
			if (grid != null)
				grid.OnAppearanceChanged();
		}

		/// <summary>
		/// Gets or sets the text shown in the header.
		/// </summary>
		public string Title
		{
			get { return title; }
			set { title = value ?? ""; if (grid != null) grid.OnAppearanceChanged(); }
		}

		/// <summary>
		/// Gets or sets the size of the lane across the grid: the height of a row, the width of a
		/// column. The sub-headers follow the change as ResizeType says.
		/// </summary>
		public float Size
		{
			get { return size; }
			set
			{
				float old = size;
				size = Math.Max(0, value);
				ResizeSubHeaders(old);
				if (grid != null)
					grid.OnLayoutChanged();
			}
		}

		private void ResizeSubHeaders(float old)
		{
			if (subHeaders == null || subHeaders.Count == 0 || old == size)
				return;
			if (resizeType == ResizeType.Proportional && old > 0)
			{
				foreach (Header header in subHeaders)
					header.Size = header.size * size / old;
			}
			else
			{
				Header last = subHeaders[subHeaders.Count - 1];
				last.Size = last.size + size - old;
			}
		}

		/// <summary>
		/// Gets the headers nested in this one, which divide its lane (the web views' client draws
		/// them; this grid lays out the top level).
		/// </summary>
		public HeaderCollection SubHeaders
		{
			get
			{
				if (subHeaders == null)
					subHeaders = new HeaderCollection();
				return subHeaders;
			}
		}

		/// <summary>
		/// Gets or sets how the sub-headers follow a change of the header's size.
		/// </summary>
		public ResizeType ResizeType
		{
			get { return resizeType; }
			set { resizeType = value; }
		}

		/// <summary>
		/// Gets or sets the color of the title; an empty color draws it black.
		/// </summary>
		public Color TitleColor
		{
			get { return titleColor; }
			set { titleColor = value; if (grid != null) grid.OnAppearanceChanged(); }
		}

		/// <summary>
		/// Gets or sets the width of the header: the width of its column for a column header,
		/// the width of all row headers for a row header.
		/// </summary>
		public float Width
		{
			get { return grid == null || grid.IsColumnHeader(this) ? size : grid.RowHeadersWidth; }
			set
			{
				if (grid == null || grid.IsColumnHeader(this))
					Size = value;
				else
					grid.RowHeadersWidth = value;
			}
		}

		/// <summary>
		/// Gets or sets the height of the header: the height of its row for a row header, the
		/// height of all column headers for a column header.
		/// </summary>
		public float Height
		{
			get { return grid != null && grid.IsColumnHeader(this) ? grid.ColumnHeadersHeight : size; }
			set
			{
				if (grid != null && grid.IsColumnHeader(this))
					grid.ColumnHeadersHeight = value;
				else
					Size = value;
			}
		}

		/// <summary>
		/// Gets or sets the appearance of the header.
		/// </summary>
		public Style Style
		{
			get { return style; }
			set
			{
				if (value == null)
					throw new ArgumentNullException("value");
				style.Changed -= OnStyleChanged;
				style = value;
				style.Changed += OnStyleChanged;
				if (grid != null)
					grid.OnAppearanceChanged();
			}
		}

		/// <summary>
		/// Gets whether the header is one of the grid's row headers.
		/// </summary>
		public bool IsRowHeader
		{
			get { return grid != null && grid.RowHeaders.Contains(this); }
		}

		/// <summary>
		/// Gets whether the header is one of the grid's column headers.
		/// </summary>
		public bool IsColumnHeader
		{
			get { return grid != null && grid.IsColumnHeader(this); }
		}

		/// <summary>
		/// Gets or sets whether the title of a row header is drawn rotated.
		/// </summary>
		public bool RotateTitle
		{
			get { return rotateTitle; }
			set { rotateTitle = value; if (grid != null) grid.OnAppearanceChanged(); }
		}

		/// <summary>
		/// Gets the grid the header belongs to.
		/// </summary>
		public Grid Grid
		{
			get { return grid; }
		}

		internal JsonObject SaveToJson(JsonPersistContext context)
		{
			JsonObject json = new JsonObject();
			json.Add("title", title);
			json.Add("size", size);
			json.Add("rotateTitle", rotateTitle);
			JsonObject styleObj = new JsonObject();
			style.hus(styleObj, context);
			json.Add("style", styleObj);
			return json;
		}

		internal void LoadFromJson(JsonObject obj, JsonPersistContext context)
		{
			if (obj.GetValue("title") != null)
				title = (string)obj["title"];
			if (obj.GetValue("size") != null)
				size = (float)(double)obj["size"];
			if (obj.GetValue("rotateTitle") != null)
				rotateTitle = (bool)obj["rotateTitle"];
			if (obj.GetValue("style") != null)
				style.hut(obj["style"] as JsonObject, context);
		}

		int IPersists.GetClassId()
		{
			return 49;
		}

		void IPersists.SaveTo(BinaryWriter writer, PersistContext context)
		{
			writer.Write(title);
			writer.Write(size);
			writer.Write(rotateTitle);
			context.SaveReference(this, style, 1);
		}

		void IPersists.LoadFrom(BinaryReader reader, PersistContext context)
		{
			title = reader.ReadString();
			size = reader.ReadSingle();
			rotateTitle = reader.ReadBoolean();
			context.LoadReference(this);
		}

		void IPersists.SetReference(int refId, object target, PersistContext context)
		{
			Style loaded = target as Style;
			if (refId == 1 && loaded != null)
			{
				style.Changed -= OnStyleChanged;
				style = loaded;
				style.Changed += OnStyleChanged;
			}
		}
	}
}
