using System;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using IxvoTran.Common.WinForms;
using IxvoTran.Diagramming;

namespace IxvoTran.Diagramming.WinForms
{
	/// <summary>
	/// A tool palette control that displays DiagramItem objects grouped into categories.
	/// </summary>
	[Description("A tool palette control that displays DiagramItem objects grouped into categories.")]
	[ToolboxBitmap(typeof(Palette), "Palette.bmp")]
	public class Palette : UserControl
	{
		/// <summary>
		/// Captions are held here, keyed by item, rather than on the item, so any palette view of
		/// the same item shows the same caption. Entries are dropped when the item leaves its
		/// category or the category resets.
		/// </summary>
		private readonly System.Collections.Generic.Dictionary<DiagramItem, string> itemCaptions =
			new System.Collections.Generic.Dictionary<DiagramItem, string>();

		private readonly System.Collections.Generic.Dictionary<AccordionItem, System.Action> categoryDetachers =
			new System.Collections.Generic.Dictionary<AccordionItem, System.Action>();

		private readonly ObservableCollection<PaletteCategory> categories;
		private Accordion accordion;
		private System.ComponentModel.IContainer components;
		private Size iconSize = new Size(32, 32);
		private SizeF newInstanceSize = new SizeF(20f, 20f);
		private Size iconMargin = new Size(5, 5);
		private bool autoConnectLinks = true;
		private float autoConnectDistance = 5f;

		/// <summary>
		/// Creates a new instance of the Palette class.
		/// </summary>
		public Palette()
		{
			InitializeComponent();
			categories = new ObservableCollection<PaletteCategory>();

			// Subscribed after the collection is built, and the collection starts empty, so no
			// category exists before the handler is attached.
			categories.CollectionChanged += OnCategoriesChanged;
		}

		/// <summary>
		/// The categories displayed by the palette.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public ObservableCollection<PaletteCategory> Categories 
		{ 
			get { return categories; }
		}

		/// <summary>
		/// Gets or sets the palette icon size.
		/// </summary>
		public Size IconSize 
		{ 
			get { return iconSize; }
			// Icon, margin, size and auto-connect settings are copied into each category's list
			// view when it is created; changing them later leaves existing categories unchanged.
			set { iconSize = value; }
		}

		/// <summary>
		/// Gets or sets the width and height of newly created items after dropping.
		/// </summary>
		public SizeF NewInstanceSize
		{
			get { return newInstanceSize; }
			set { newInstanceSize = value; }
		}

		/// <summary>
		/// Gets or sets the space left around each palette item.
		/// </summary>
		public Size IconMargin
		{
			get { return iconMargin; }
			set { iconMargin = value; }
		}

		/// <summary>
		/// Gets or sets a value indicating whether items are automatically connected to
		/// the items residing under the drop location.
		/// </summary>
		public bool AutoConnectLinks
		{
			get { return autoConnectLinks; }
			set { autoConnectLinks = value; }
		}

		/// <summary>
		/// Gets or sets the search distance to auto connect to an item under the drag item.
		/// </summary>
		public float AutoConnectDistance
		{
			get { return autoConnectDistance; }
			set { autoConnectDistance = value; }
		}

		/// <summary>
		/// Gets or sets a value indicating whether the palette can display multiple expanded items at the same time.
		/// </summary>
		public bool AllowMultipleExpands
		{
			// Forwards to the accordion, so it only works once InitializeComponent has run.
			get { return accordion.AllowMultipleExpands; }
			set { accordion.AllowMultipleExpands = value; }
		}

		/// <summary>
		/// Creates a new palette category and adds it to the list of categories.
		/// </summary>
		/// <param name="title">The title of the category.</param>
		/// <param name="icon">The icon of the category.</param>
		/// <returns>The newly created category.</returns>
		public PaletteCategory AddCategory(string title, Image icon = null)
		{
			var category = new PaletteCategory
			{
				Title = title,
				Icon = icon
			};

			Categories.Add(category);
			return category;
		}

		/// <summary>
		/// Adds an item to a category.
		/// </summary>
		/// <param name="item">The item to be added to the category.</param>
		/// <param name="category">The category held the item.</param>
		/// <param name="caption">The item icon caption.</param>
		public void AddItem(DiagramItem item, PaletteCategory category, string caption = null)
		{
			if (caption != null)
			{
				// A null caption leaves any earlier caption for the item in place instead of
				// clearing it.
				itemCaptions[item] = caption;
			}
			category.Items.Add(item);
		}

		/// <summary>
		/// Adds an item to a category. The category is created when it doesn't exist.
		/// </summary>
		/// <param name="item">The item to be added to the category.</param>
		/// <param name="categoryTitle">The title of the category to which the item is added.</param>
		/// <param name="caption">The item icon caption.</param>
		public void AddItem(
			DiagramItem item,
			string categoryTitle,
			string caption = null)
		{
			// Matches the first category with an equal title by ordinal comparison; a null title
			// matches a category whose title is null.
			var category = Categories.FirstOrDefault(c => c.Title == categoryTitle);
			if (category == null)
				category = AddCategory(categoryTitle);

			AddItem(item, category, caption);
		}

		/// <summary>
		/// Handles changes of the Categories collection.
		/// </summary>
		private void OnCategoriesChanged(object sender, NotifyCollectionChangedEventArgs e)
		{
			if (e.Action == NotifyCollectionChangedAction.Add)
			{
				foreach (PaletteCategory newCategory in e.NewItems)
					AddPaletteCategory(newCategory);
			}
			else if (e.Action == NotifyCollectionChangedAction.Remove)
			{
				foreach (PaletteCategory oldCategory in e.OldItems)
					RemovePaletteCategory(oldCategory);
			}
			else if (e.Action == NotifyCollectionChangedAction.Replace)
			{
				foreach (PaletteCategory oldCategory in e.OldItems)
					RemovePaletteCategory(oldCategory);
				foreach (PaletteCategory newCategory in e.NewItems)
					AddPaletteCategory(newCategory);
			}
			else if (e.Action == NotifyCollectionChangedAction.Reset)
			{
				// Reset releases the controls and the handlers attached to the old categories;
				// their captions are not removed.
				foreach (var oldAccordionItem in accordion.Controls.OfType<AccordionItem>().ToList())
					ReleaseAccordionItem(oldAccordionItem);
				accordion.Controls.Clear();
			}
		}

		/// <summary>
		/// Creates the controls that display a new category in the palette.
		/// </summary>
		private void AddPaletteCategory(PaletteCategory item)
		{
			var tabPage = new ItemListView
			{
				Dock = DockStyle.Fill,
				IconSize = IconSize,
				IconMargin = IconMargin,
				NewInstanceSize = NewInstanceSize,
				AutoConnectLinks = AutoConnectLinks,
				AutoConnectDistance = AutoConnectDistance
			};

			foreach (var itemInCategory in item.Items)
			{
				string caption;
				// A missing entry leaves caption null, which the list view receives as is.
				itemCaptions.TryGetValue(itemInCategory, out caption);
				tabPage.AddItem(itemInCategory, caption);
			}

			var accordionItem = new AccordionItem
			{
				Title = item.Title,
				Icon = item.Icon,
				IsExpanded = item.IsExpanded,
				Tag = item
			};

			// The closure captures this category's list view and accordion item, so later item
			// changes reach the right controls without a lookup.
			NotifyCollectionChangedEventHandler itemsChanged =
				delegate (object s, NotifyCollectionChangedEventArgs e)
					{
						OnCategoryItemsChanged(tabPage, accordionItem, item.Items, e);
					};
			item.Items.CollectionChanged += itemsChanged;

			accordionItem.ContentPanel.Controls.Add(tabPage);
			accordionItem.UpdateContentSize();

			// The content size is set before the item joins the accordion, so the first layout
			// uses the filled list.
			accordion.Controls.Add(accordionItem);

			PropertyChangedEventHandler propertyChanged = delegate(object sender, PropertyChangedEventArgs e)
			{
				if (e.PropertyName == nameof(PaletteCategory.Title))
					accordionItem.Title = item.Title;
				if (e.PropertyName == nameof(PaletteCategory.Icon))
					accordionItem.Icon = item.Icon;
				if (e.PropertyName == nameof(PaletteCategory.IsExpanded))
					accordionItem.IsExpanded = item.IsExpanded;
			};
			item.PropertyChanged += propertyChanged;

			categoryDetachers[accordionItem] = delegate
			{
				item.Items.CollectionChanged -= itemsChanged;
				item.PropertyChanged -= propertyChanged;
			};

			accordionItem.IsExpandedChanged += delegate
			{
				// This pushes the state back into the category, which raises PropertyChanged and
				// sets accordionItem.IsExpanded to the value it already holds.
				item.IsExpanded = accordionItem.IsExpanded;
			};
		}

		/// <summary>
		/// Removes the controls that display a category from the palette.
		/// </summary>
		private void RemovePaletteCategory(PaletteCategory item)
		{
			// Found through Tag, which AddPaletteCategory sets to the category. If the category
			// was added more than once, only the first matching control is removed.
			var accordionItem = accordion.Controls.OfType<AccordionItem>().FirstOrDefault(
				ai => ai.Tag == item);

			if (accordionItem != null)
				ReleaseAccordionItem(accordionItem);
		}

		private void ReleaseAccordionItem(AccordionItem accordionItem)
		{
			System.Action detach;
			if (categoryDetachers.TryGetValue(accordionItem, out detach))
			{
				detach();
				categoryDetachers.Remove(accordionItem);
			}
			accordion.Controls.Remove(accordionItem);
			accordionItem.Dispose();
		}

		private void OnCategoryItemsChanged (
			ItemListView tabPage,
			AccordionItem accordionItem,
			ObservableCollection<DiagramItem> categoryItems,
			NotifyCollectionChangedEventArgs e)
		{
			if (e.Action == NotifyCollectionChangedAction.Add)
			{
				foreach (DiagramItem newItem in e.NewItems)
				{
					string caption;
					itemCaptions.TryGetValue(newItem, out caption);
					tabPage.AddItem(newItem, caption);
				}
			}
			else if (e.Action == NotifyCollectionChangedAction.Remove ||
				e.Action == NotifyCollectionChangedAction.Replace)
			{
				// The caption is removed even when another category, or the same one, still holds
				// this item, so that item then shows no caption.
				foreach (DiagramItem oldItem in e.OldItems)
					itemCaptions.Remove(oldItem);

				// Remove events do not say which control matches the removed item, so the whole
				// list is rebuilt from the current items.
				tabPage.ClearItems();
				foreach(var item in categoryItems)
				{
					string caption;
					itemCaptions.TryGetValue(item, out caption);
					tabPage.AddItem(item, caption);
				}
			}
			else if (e.Action == NotifyCollectionChangedAction.Reset)
			{
				// Drops the captions of items that no category of the palette still holds.
				foreach (var captioned in itemCaptions.Keys.Where(k => !categories.Any(c => c.Items.Contains(k))).ToList())
					itemCaptions.Remove(captioned);
				tabPage.ClearItems();
			}

			// Runs after every change, including Move, which otherwise leaves the list
			// as it was.
			accordionItem.UpdateContentSize();
		}

		/// <summary>
		/// Releases the unmanaged resources used by the Palette and
		/// optionally releases the managed resources.
		/// </summary>
		/// <param name="disposing">true to release both managed and unmanaged resources; false
		/// to release only unmanaged resources.</param>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null)
				{
					// The accordion is a child control, so base.Dispose disposes it; components
					// only holds designer-created components.
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			accordion = new Accordion();
			SuspendLayout();
			// 
			// accordion
			// 
			accordion.AllowMultipleExpands = true;
			accordion.AutoScroll = true;
			accordion.Dock = DockStyle.Fill;
			accordion.FlowDirection = FlowDirection.TopDown;
			accordion.Location = new Point(0, 0);
			accordion.Name = "accordion";
			accordion.Size = new Size(200, 400);
			accordion.TabIndex = 0;
			accordion.WrapContents = false;
			Controls.Add(accordion);
			Name = "Palette";
			Size = new Size(200, 400);
			ResumeLayout(false);
		}
	}
}
