using System;
using System.Xml.Serialization;
using System.Security.Cryptography;
using IxvoTran.Diagramming;
using IxvoTran.Common;
using IxvoTran.Drawing;

namespace IxvoTran.Diagramming.WinForms
{
	/// <summary>
	/// Event arguments passed to a PageRenamed event handler.
	/// </summary>
	public class PageRenamedEventArgs: System.EventArgs
	{
		/// <summary>
		/// The fields are set only through the properties, so a handler can rewrite any of them
		/// before the raising code reads them back.
		/// </summary>
		private DiagramPage page;
		private string oldTitle;
		private string newTitle;

		/// <summary>
		/// Creates an instance of this class and initializes it with the specified parameters.
		/// </summary>
		public PageRenamedEventArgs(DiagramPage page, string oldTitle, string newTitle)
		{
			// No argument is checked, so a null page or title is stored as it is.
			Page = page;
			OldTitle = oldTitle;
			NewTitle = newTitle;
		}
		
		/// <summary>
		/// Identifies the page whose title has been changed.
		/// </summary>
		public DiagramPage Page
		{
			get { return page; }
			set { page = value; }
		}

		/// <summary>
		/// Returns the old title of the page.
		/// </summary>
		public string OldTitle
		{
			get { return oldTitle; }
			set { oldTitle = value; }
		}

		/// <summary>
		/// Returns the new title of the page.
		/// </summary>
		public string NewTitle
		{
			get { return newTitle; }
			set { newTitle = value; }
		}
	}
}
