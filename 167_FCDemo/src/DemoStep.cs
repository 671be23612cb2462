/*
 * Holds one demo entry: a diagram file name, an optional title, a description and an optional
 * setup callback.
 */
namespace FCDemo
{
	internal delegate void SetupHandler();

	public class DemoStep
	{
		private string _file;
		private string _title;
		private string _description;
		private SetupHandler _setup;

		public DemoStep()
		{
		}

		internal string File
		{
			get { return this._file; }
			set { this._file = value; }
		}

		internal string Title
		{
			get { return this._title; }
			set { this._title = value; }
		}

		internal string Description
		{
			get { return this._description; }
			set { this._description = value; }
		}

		internal SetupHandler Setup
		{
			get { return this._setup; }
			set { this._setup = value; }
		}

		public override string ToString()
		{
			// The step's display text is its Title when set and its File otherwise, so the anneal
			// step shows "Anneal Layout" and the others show names such as "Flowchart.xml".
			if (this.Title == null)
				return this.File;
			else {
				return this.Title;
			}
		}
	}
}
