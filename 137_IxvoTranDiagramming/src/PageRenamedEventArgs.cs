namespace IxvoTran.Diagramming
{
	using System;
	using Windows.UI.Xaml;
	using Windows.UI.Xaml.Controls;

	/// <summary>
	/// Provides information about a page rename operation hat happened in a
	/// <see cref="DiagramTabStrip"/> instance.
	/// </summary>
	/// <remarks>
	/// The <see cref="PageRenamedEventArgs"/> class is used by the
	/// <see cref="DiagramTabStrip.PageRenamed">DiagramTabStrip.PageRenamed</see> and
	/// <see cref="DiagramTab.PageRenamed">DiagramTab.PageRenamed</see> events.
	/// </remarks>
	/// <example>
	/// The following code snippet shows how the <see cref="PageRenamedEventArgs"/>
	/// object can be used.
	/// <code lang="C#">
	/// using IxvoTran.Diagramming;
	/// private void OnPageRenamed(object sender, PageRenamedEventArgs e)
	/// {
	///     DiagramPage page = e.Page;
	///     string oldTitle = e.OldTitle;
	///     string newTitle = e.NewTitle;
	/// }
	/// </code>
	/// </example>
	public class PageRenamedEventArgs : EventArgs
	{
		/// <summary>
		/// Every field stays writable after construction, so a handler can change what later
		/// handlers of the same event see.
		/// </summary>
		private DiagramPage _page;
		private string _oldTitle;
		private string _newTitle;

		/// <summary>
		/// Initializes a new instance of the <b>PageRenamedEventArgs</b> class.
		/// </summary>
		/// <param name="page">Specifies the <see cref="DiagramPage"/> object associated
		/// with the header.</param>
		/// <param name="oldTitle">Identifies the original page title.</param>
		/// <param name="newTitle">Identifies the new page title.</param>
		public PageRenamedEventArgs(DiagramPage page, string oldTitle, string newTitle)
		{
			// The values pass through the public setters without validation, so a null page or
			// title is kept as given.
			this.Page = page;
			this.OldTitle = oldTitle;
			this.NewTitle = newTitle;
		}

	    /// <summary>
		/// Gets or sets the <see cref="DiagramPage"/> that was renamed.
		/// </summary>
		public DiagramPage Page
		{
			get { return _page; }
			set { _page = value; }
		}
		
		/// <summary>
		/// Gets or sets the original page title.
		/// </summary>
		public string OldTitle
		{
			get { return _oldTitle; }
			set { _oldTitle = value; }
		}

		/// <summary>
		/// Gets or sets the new page title.
		/// </summary>
		public string NewTitle
		{
			// Nothing here requires NewTitle to differ from OldTitle.
			get { return _newTitle; }
			set { _newTitle = value; }
		}
	}
}
