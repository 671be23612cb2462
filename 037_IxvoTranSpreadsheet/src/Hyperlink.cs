namespace IxvoTran.Spreadsheet
{
	/// <summary>
	/// A hyperlink of a cell: a web address, an e-mail address, a file or a place in the workbook.
	/// </summary>
	public class Hyperlink
	{
		private readonly Worksheet worksheet;
		private readonly Cell cell;
		private readonly bool isImplicit;
		private int suppressEvents;
		private HyperlinkType type;
		private string target;
		private string subTarget;
		private string toolTip;

		internal Hyperlink(Worksheet worksheet, Cell cell)
			: this(worksheet, cell, false)
		{
		}

		/// <param name="isImplicit">True for a link made by a formula (HYPERLINK) rather than set on the cell.</param>
		internal Hyperlink(Worksheet worksheet, Cell cell, bool isImplicit)
		{
			this.worksheet = worksheet;
			this.cell = cell;
			this.isImplicit = isImplicit;
		}

		/// <summary>
		/// Gets the cell the hyperlink belongs to.
		/// </summary>
		public Cell Cell
		{
			get { return cell; }
		}

		/// <summary>
		/// Gets whether the link was made by a formula of the cell; such a link goes when the
		/// cell's data changes, and its target cannot be edited.
		/// </summary>
		public bool IsImplicit
		{
			get { return isImplicit; }
		}

		/// <summary>
		/// Gets or sets the kind of the target.
		/// </summary>
		public HyperlinkType Type
		{
			get { return type; }
			set
			{
				if (type == value)
					return;

				object oldValue = type;
				type = value;
				RaiseChanged("Type", oldValue, value);
			}
		}

		/// <summary>
		/// Gets or sets the target: an address, a file path or a cell reference.
		/// </summary>
		public string Target
		{
			get { return target; }
			set
			{
				if (target == value)
					return;

				object oldValue = target;
				target = value;
				RaiseChanged("Target", oldValue, value);
			}
		}

		/// <summary>
		/// Gets or sets the sub-target: the subject of an e-mail or a location in a file.
		/// </summary>
		public string SubTarget
		{
			get { return subTarget; }
			set
			{
				if (subTarget == value)
					return;

				object oldValue = subTarget;
				subTarget = value;
				RaiseChanged("SubTarget", oldValue, value);
			}
		}

		/// <summary>
		/// Gets or sets the text shown when the pointer rests on the link.
		/// </summary>
		public string ToolTip
		{
			get { return toolTip; }
			set
			{
				if (toolTip == value)
					return;

				object oldValue = toolTip;
				toolTip = value;
				RaiseChanged("ToolTip", oldValue, value);
			}
		}

		/// <summary>
		/// Stops change notifications until the matching <see cref="EndSuppressEvents"/>.
		/// </summary>
		internal void BeginSuppressEvents()
		{
			suppressEvents++;
		}

		/// <summary>
		/// Ends a <see cref="BeginSuppressEvents"/>.
		/// </summary>
		internal void EndSuppressEvents()
		{
			suppressEvents--;
		}

		private void RaiseChanged(string propertyName, object oldValue, object newValue)
		{
			if (suppressEvents == 0 && worksheet != null)
				worksheet.RaiseObjectChanged(this, propertyName, oldValue, newValue);
		}
	}
}
