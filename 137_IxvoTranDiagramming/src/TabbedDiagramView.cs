using System;
using System.Collections.Generic;
using System.Linq;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Markup;
using Windows.UI.Xaml.Data;
using Windows.UI.Xaml.Automation;
using Windows.UI.Xaml.Media;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Controls.Primitives;


namespace IxvoTran.Diagramming
{
	/// <summary>
	/// Represents a tabbed view that contains diagram pages.
	/// </summary>
	[ContentProperty(Name = "Document")]
	[TemplatePart(Name = "PART_TabControl", Type = typeof(DiagramTabControl))]
	public class TabbedDiagramView : Control
	{
		/// <summary>
		/// Identifies the Document dependency property.
		/// </summary>
		public static readonly DependencyProperty DocumentProperty = DependencyProperty.Register(
			"Document",
			typeof(DiagramDocument),
			typeof(TabbedDiagramView),
			new PropertyMetadata(null, OnDocumentChanged));

		private static void OnDocumentChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			var view = d as TabbedDiagramView;
			view.OnDocumentChanged(e.OldValue as DiagramDocument, e.NewValue as DiagramDocument);
		}

		private void OnDocumentChanged(DiagramDocument oldValue, DiagramDocument newValue)
		{
		}

		/// <summary>
		/// Identifies the CurrentPage dependency property.
		/// </summary>
		public static readonly DependencyProperty CurrentPageProperty = DependencyProperty.Register(
			"CurrentPage",
			typeof(DiagramPage),
			typeof(TabbedDiagramView),
			new PropertyMetadata(null));

		/// <summary>
		/// Identifies the ShowTabs dependency property.
		/// </summary>
		public static readonly DependencyProperty ShowTabsProperty = DependencyProperty.Register(
			"ShowTabs",
			typeof(bool),
			typeof(TabbedDiagramView),
			new PropertyMetadata(true));

		/// <summary>
		/// Identifies the TabAlignment dependency property.
		/// </summary>
		public static readonly DependencyProperty TabAlignmentProperty = DependencyProperty.Register(
			"TabAlignment",
			typeof(Dock),
			typeof(TabbedDiagramView),
			new PropertyMetadata(Dock.Top, OnTabAlignmentChanged));


		/// <summary>
		/// Identifies the ShowTabCloseButtons dependency property.
		/// </summary>
		public static readonly DependencyProperty ShowTabCloseButtonsProperty = DependencyProperty.Register(
			"ShowTabCloseButtons",
			typeof(bool),
			typeof(TabbedDiagramView),
			new PropertyMetadata(true));

		/// <summary>
		/// Identifies the ShowTabNavigationButtons dependency property.
		/// </summary>
		public static readonly DependencyProperty ShowTabNavigationButtonsProperty = DependencyProperty.Register(
			"ShowTabNavigationButtons",
			typeof(bool),
			typeof(TabbedDiagramView),
			new PropertyMetadata(true));

		/// <summary>
		/// Identifies the ShowCreateNewTab dependency property.
		/// </summary>
		public static readonly DependencyProperty ShowCreateNewTabProperty = DependencyProperty.Register(
			"ShowCreateNewTab",
			typeof(bool),
			typeof(TabbedDiagramView),
			new PropertyMetadata(true));

		/// <summary>
		/// Identifies the AllowTabReorder dependency property.
		/// </summary>
		public static readonly DependencyProperty AllowTabReorderProperty = DependencyProperty.Register(
			"AllowTabReorder",
			typeof(bool),
			typeof(TabbedDiagramView),
			new PropertyMetadata(false));

		/// <summary>
		/// Identifies the TabLayoutMode dependency property.
		/// </summary>
		public static readonly DependencyProperty TabLayoutModeProperty = DependencyProperty.Register(
			"TabLayoutMode",
			typeof(TabLayoutMode),
			typeof(TabbedDiagramView),
			new PropertyMetadata(TabLayoutMode.Scroll));

		/// <summary>
		/// Identifies the AllowRenamePages dependency property.
		/// </summary>
		public static readonly DependencyProperty AllowRenamePagesProperty = DependencyProperty.Register(
			"AllowRenamePages",
			typeof(bool),
			typeof(TabbedDiagramView),
			new PropertyMetadata(false));

		#region Ctor

		/// <summary>
		/// Initializes a new instance of the TabbedDiagramView class.
		/// </summary>
		public TabbedDiagramView()
		{
			this.DefaultStyleKey = typeof(TabbedDiagramView);
			this.ignoreSelectionChange = false;
		}
		#endregion

		#region Overrides

		/// <summary>
		/// Called before the <see cref="E:System.Windows.FrameworkElement.Loaded" />
		/// when the exposed <see cref="P:System.Windows.Controls.Control.Template" />
		/// property changes or when <see cref="M:System.Windows.Controls.Control.OnApplyTemplate" />
		/// is called explicitly.
		/// </summary>
		protected override void OnApplyTemplate()
		{
			this.tabControl = GetTemplateChild("PART_TabControl") as DiagramTabControl;
			if (tabControl != null)
			{
				tabControl.TabsCloseButtonClicked += OnTabRequested;
				tabControl.SelectedTabChanged += OnCloseRequested;
				tabControl.TabClosed += OnCloseTabRequested;
				tabControl.TabMoved += OnTabReordered;
				tabControl.PageRenamed += OnTabRenamed;
				tabControl.TabAdded += OnTabsReset;

				Binding b = new Binding();
				b.Path = new PropertyPath("SelectedItem.Content");
				b.Source = tabControl;
				b.Mode = BindingMode.TwoWay;
				this.SetBinding(TabbedDiagramView.CurrentPageProperty, b);

				if (TabAlignment == Dock.Left || TabAlignment == Dock.Right)
				{
					tabControl.TabRotation = TabRotation.Counterclockwise;
				}
				else
				{
					tabControl.TabRotation = TabRotation.None;
				}

				if (this.Document != null && this.Document.Pages.Count > 0)
				{
					tabControl.SelectedIndex = 0;
				}
			}

			base.OnApplyTemplate();
		}

		private void OnTabRenamed(object sender, PageRenamedEventArgs e)
		{
			this.OnPageRenamed(e);
		}

		/// <summary>
		/// Called when page is renamed.
		/// </summary>
		/// <param name="e"></param>
		protected virtual void OnPageRenamed(PageRenamedEventArgs e)
		{
			if (this.PageRenamed != null)
			{
				this.PageRenamed(this, e);
			}
		}

		private void OnTabReordered(object sender, TabMovedEventArgs e)
		{
			int newindex = e.To;
			int oldindex = e.From;
			if (oldindex < newindex)
			{
				newindex--;

			}

			if (e.From == -1 || newindex == -1 || e.From == newindex)
				return;

			DiagramPage page = this.Document.Pages[e.From];

			this.ignoreSelectionChange = true;

			this.Document.Pages.RemoveAt(e.From);

			this.Document.Pages.Insert(newindex, page);

			this.tabControl.SelectedIndex = newindex;

			this.ignoreSelectionChange = false;
		}

		private void OnTabsReset(object sender, EventArgs e)
		{
			if (this.tabControl.Items.Count > 0)
				this.tabControl.SelectedIndex = 0;
		}

		/// <summary>
		/// Handles a tab close request.
		/// </summary>
		/// <param name="sender">Event source.</param>
		/// <param name="e">Event data.</param>
		private void OnCloseTabRequested(object sender, TabEventArgs e)
		{
			DiagramPage page = e.TabItem.Content as DiagramPage;
			if (page != null)
			{
				DiagramPageValidationEventArgs args = new DiagramPageValidationEventArgs(page);
				this.OnPageRemoving(args);

				if (args.Cancel)
					return;

				this.Document.Pages.Remove(page);
				this.OnPageRemoved(new DiagramPageEventArgs(page));
			}
		}

		/// <summary>
		/// Handles an add tab request.
		/// </summary>
		/// <param name="sender">Event source.</param>
		/// <param name="e">Event data.</param>
		private void OnTabRequested(object sender, EventArgs e)
		{
			if (this.Document == null)
				this.Document = new DiagramDocument();

			// give default name: Page 1, Page 2...
			DiagramPage page = new DiagramPage();
			int pageCount = 1;
			string pageName = string.Format("Page {0}", pageCount++);
			while (this.Document.FindPage(pageName, StringComparison.OrdinalIgnoreCase) != null)
			{
				pageName = string.Format("Page {0}", pageCount++);
			}
			page.Title = pageName;
			this.Document.Pages.Add(page);

			this.OnPageAdded(new DiagramPageEventArgs(page));
			this.tabControl.SelectedIndex = this.Document.Pages.Count - 1;
		}

		void OnCloseRequested(object sender, TabEventArgs e)
		{
			if (!this.ignoreSelectionChange)
				this.OnCurrentPageChanged(System.EventArgs.Empty);
		}

		#endregion

		#region Event implementations

		/// <summary>
		/// Raises the <see cref="E:PageAdded" /> event.
		/// </summary>
		/// <param name="e">Provides data for the event.</param>
		protected virtual void OnPageAdded(DiagramPageEventArgs e)
		{
			if (this.PageAdded != null)
			{
				this.PageAdded(this, e);
			}
		}

		/// <summary>
		/// Raises the <see cref="E:PageRemoving" /> event.
		/// </summary>
		/// <param name="e">Provides data for the event.</param>
		protected virtual void OnPageRemoving(DiagramPageValidationEventArgs e)
		{
			if (this.PageRemoving != null)
			{
				this.PageRemoving(this, e);
			}
		}

		/// <summary>
		/// Raises the <see cref="E:PageRemoved" /> event.
		/// </summary>
		/// <param name="e">Provides data for the event.</param>
		protected virtual void OnPageRemoved(DiagramPageEventArgs e)
		{
			if (this.PageRemoved != null)
			{
				this.PageRemoved(this, e);
			}
		}

		/// <summary>
		/// Raises the <see cref="E:CurrentPageChanged" /> event.
		/// </summary>
		/// <param name="e">Provides data for the event.</param>
		protected virtual void OnCurrentPageChanged(EventArgs e)
		{
			if (this.CurrentPageChanged != null)
			{
				this.CurrentPageChanged(this, e);
			}
		}

		#endregion

		#region DP getters/setters

		/// <summary>
		/// Gets or sets the document this view represents.
		/// </summary>
		/// <value>The document to be visualized.</value>
		public DiagramDocument Document
		{
			get { return (DiagramDocument)GetValue(DocumentProperty); }
			set { SetValue(DocumentProperty, value); }
		}

		/// <summary>
		/// Gets or sets the current view page.
		/// </summary>
		/// <value>The <see cref="DiagramPage" /> object that is current.</value>
		public DiagramPage CurrentPage
		{
			get { return (DiagramPage)GetValue(CurrentPageProperty); }
			set { SetValue(CurrentPageProperty, value); }
		}

		/// <summary>
		/// Gets or sets a value indicating whether to show the page tabs.
		/// </summary>
		/// <value>
		/// 	<c>true</c> if the page tabs are shown; otherwise, <c>false</c>.
		/// </value>
		public bool ShowTabs
		{
			get { return (bool)GetValue(ShowTabsProperty); }
			set { SetValue(ShowTabsProperty, value); }
		}

		/// <summary>
		/// Gets or sets the alignment of the page tabs.
		/// </summary>
		/// <remarks>
		/// The possible values are Left, Top, Right, Bottom. Value Fill
		/// doesn't have effect and it is discarded.
		/// </remarks>
		public Dock TabAlignment
		{
			get { return (Dock)GetValue(TabAlignmentProperty); }
			set { SetValue(TabAlignmentProperty, value); }
		}

		private static void OnTabAlignmentChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			var view = d as TabbedDiagramView;
			view.OnTabAlignmentChanged((Dock)e.OldValue, (Dock)e.NewValue);
        }

        private void OnTabAlignmentChanged(Dock oldValue, Dock newValue)
        {
			DiagramTabControl tabControl = this.tabControl;
            if (tabControl != null)
            {
				if (ignoreTabAlignmentChanged)
                {
                    return;
                }
                
                switch (newValue)
                {
					case Dock.Center:
						{
							ignoreTabAlignmentChanged = true;
							this.TabAlignment = oldValue;
							ignoreTabAlignmentChanged = false;
							break;
						}
					case Dock.Left:
					case Dock.Right:
						{
							tabControl.TabRotation = TabRotation.Counterclockwise;
							break;
						}                    
                    default:
                        tabControl.TabRotation = TabRotation.None;
                        break;
                }
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether to show tab close buttons.
		/// </summary>
		/// <value>
		/// <c>true</c> if tab close buttons are shown; otherwise, <c>false</c>.
		/// </value>
		public bool ShowTabCloseButtons
		{
			get { return (bool)GetValue(ShowTabCloseButtonsProperty); }
			set { SetValue(ShowTabCloseButtonsProperty, value); }
		}

		/// <summary>
		/// Gets or sets a value indicating whether to show tab navigation buttons.
		/// </summary>
		/// <value>
		/// <c>true</c> if tab navigation buttons are shown; otherwise, <c>false</c>.
		/// </value>
		public bool ShowTabNavigationButtons
		{
			get { return (bool)GetValue(ShowTabNavigationButtonsProperty); }
			set { SetValue(ShowTabNavigationButtonsProperty, value); }
		}

		/// <summary>
		/// Gets or sets a value indicating whether to show new tab buttons.
		/// </summary>
		/// <value>
		/// <c>true</c> if new tab buttons are shown; otherwise, <c>false</c>.
		/// </value>
		public bool ShowCreateNewTab
		{
			get { return (bool)GetValue(ShowCreateNewTabProperty); }
			set { SetValue(ShowCreateNewTabProperty, value); }
		}

		/// <summary>
		/// Gets or sets a value indicating whether to allow tab reordering.
		/// </summary>
		/// <value>
		/// <c>true</c> if tab reordering is allowed; otherwise, <c>false</c>.
		/// </value>
		public bool AllowTabReorder
		{
			get { return (bool)GetValue(AllowTabReorderProperty); }
			set { SetValue(AllowTabReorderProperty, value); }
		}

		/// <summary>
		/// Gets or sets a value specifying how tab items are layouted.
		/// </summary>
		/// <value>One of the <see cref="TabLayoutMode" /> values.</value>
		public TabLayoutMode TabLayoutMode
		{
			get { return (TabLayoutMode)GetValue(TabLayoutModeProperty); }
			set { SetValue(TabLayoutModeProperty, value); }
		}

		/// <summary>
		/// Gets or sets a value indicating whether to allow rename of diagram pages.
		/// </summary>
		public bool AllowRenamePages
		{
			get { return (bool)GetValue(AllowRenamePagesProperty); }
			set { SetValue(AllowRenamePagesProperty, value); }
		}
		#endregion

		#region Events

		/// <summary>
		/// Occurs when a <see cref="DiagramPage" /> object has been added to the <see cref="TabbedDiagramView.Document" />.
		/// </summary>
		public event EventHandler<DiagramPageEventArgs> PageAdded;

		/// <summary>
		/// Occurs when a <see cref="DiagramPage" /> object is about to be removed from the <see cref="TabbedDiagramView.Document" />.
		/// </summary>
		public event EventHandler<DiagramPageValidationEventArgs> PageRemoving;

		/// <summary>
		/// Occurs when a <see cref="DiagramPage" /> object has been removed from the <see cref="TabbedDiagramView.Document" />.
		/// </summary>
		public event EventHandler<DiagramPageEventArgs> PageRemoved;

		/// <summary>
		/// Occurs when the current page has changed.
		/// </summary>
		/// <remarks>
		/// Depending on the UI only pages switching may trigger the event.
		/// If <see cref="ShowTabs" /> has been set to false, switching of pages will not be possible
		/// and the event will never be fired.
		/// </remarks>
		public event EventHandler CurrentPageChanged;

		/// <summary>
		/// Occurs when <see cref="TabbedDiagramView.AllowRenamePages" /> is set to true and a diagram page has been renamed by user interaction.
		/// </summary>
		public event EventHandler<PageRenamedEventArgs> PageRenamed;

		#endregion

		#region Fields

		private DiagramTabControl tabControl;
		private bool ignoreSelectionChange;
		private bool ignoreTabAlignmentChanged;

		#endregion
	}
}
