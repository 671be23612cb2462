/*
 * Shows a dialog that maps a fixed list of target properties, chosen by the BoundPropertyType
 * given to the constructor, onto members of a data source. Each ListView row holds four texts: the
 * target property, the source member, the link type and an optional many-to-many table. The combo
 * boxes and the Bind check box under the list edit the selected row and write straight back into
 * its subitems. The Collection property moves rows in and out as a BoundPropertyList, and its
 * setter also fills the combo choices from that list's data source. Two flags, _selecting and
 * _selectingDataSourceType, stop handlers from writing back or converting types while the code
 * itself changes a control.
 */
using System;
using System.Collections.Generic;
using IxvoTran.DataBinding;
using System.Windows.Forms;
using System.ComponentModel;
using System.Collections;

namespace IxvoTran.DataBinding
{
	/// <summary>
	/// Rows carry their meaning by subitem index: 0 is the target property, 1 the source member, 2
	/// the type text matching one of _cbType's items, and 3 the many-to-many table. A row whose
	/// subitems 1 and 3 are both empty counts as unbound and is drawn gray. Every handler below
	/// recomputes that color after it changes either subitem.
	/// </summary>
	internal class BoundPropertyListForm : System.Windows.Forms.Form
	{		
		/// <summary>
		/// Holds one row per target property. Rows are created only in the constructor; later code
		/// edits their subitem texts but never adds or removes rows.
		/// </summary>
		private System.Windows.Forms.ListView _map;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components=null;
		/// <summary>
		/// The four headers are added in this order, which fixes the subitem indexes 0 to 3 that
		/// all the handlers below rely on.
		/// </summary>
		private System.Windows.Forms.ColumnHeader _colProperty;
		private System.Windows.Forms.ColumnHeader _colMappedField;
		private System.Windows.Forms.ColumnHeader _colType;
		/// <summary>
		/// Edits subitem 1 of the selected row. It is hidden for Many-to-many rows, which are
		/// linked by their table instead, and its choices are filled by the Collection setter.
		/// </summary>
		private System.Windows.Forms.ComboBox _cbMappedField;
		/// <summary>
		/// Its items, in order, are Value, Reference, Collection, Many-to-one and Many-to-many. The
		/// chosen text is copied verbatim into subitem 2, so these strings must match the literals
		/// tested throughout this class.
		/// </summary>
		private System.Windows.Forms.ComboBox _cbType;
		private System.Windows.Forms.ColumnHeader _colManyToMany;
		/// <summary>
		/// Edits subitem 3 of the selected row and is shown only when that row's type is
		/// Many-to-many.
		/// </summary>
		private System.Windows.Forms.ComboBox _cbManyToManyTable;
        /// <summary>
        /// Its indexes are relied on as numbers: 0 is Data set, 1 is Business object and 2 is
        /// Custom.
        /// </summary>
        private System.Windows.Forms.ComboBox _cbDataSourceType;
        private System.Windows.Forms.Label _lbDataSourceType;
        /// <summary>
        /// Its state is derived from the selected row whenever the selection changes. Unchecking it
        /// wipes that row's mapping.
        /// </summary>
        private System.Windows.Forms.CheckBox _chkBind;
        /// <summary>
        /// Set while code, not the user, changes the editor combos, so their change handlers return
        /// without writing into the row.
        /// </summary>
        private bool _selecting = false;
        /// <summary>
        /// Set by _cbType_SelectedIndexChanged while it moves _cbDataSourceType to Custom, so
        /// _cbDataSourceType_SelectedIndexChanged skips its conversion pass for that change.
        /// </summary>
        private bool _selectingDataSourceType = false;

		/// <summary>
		/// Fills the list with the rows for the given type. Each row starts mapped to a source
		/// member of the same name, except two kinds: (Id) maps to Key, and Many-to-many rows leave
		/// subitem 1 empty and name a table instead. A type not handled by the switch leaves the
		/// list empty.
		/// </summary>
		public BoundPropertyListForm(BoundPropertyType type)
		{			
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

            ListViewItem lvi = null;

            switch (type)
            {
                case BoundPropertyType.Recurrence:
					// Row texts are, in order, the target name, the source member, the type and
					// the table. The type must be one of _cbType's items, or the Collection getter
					// reads it as Value.
					lvi = new ListViewItem(new string[] { "(Id)", "Key", "Value", "" });
                    _map.Items.Add(lvi);
                    lvi = new ListViewItem(new string[] { "Pattern", "Pattern", "Value", "" });
                    _map.Items.Add(lvi);
                    lvi = new ListViewItem(new string[] { "DailyRecurrence", "DailyRecurrence", "Value", "" });
                    _map.Items.Add(lvi);
					lvi = new ListViewItem(new string[] { "MonthlyRecurrence", "MonthlyRecurrence", "Value", "" });
                    _map.Items.Add(lvi);
					lvi = new ListViewItem(new string[] { "YearlyRecurrence", "YearlyRecurrence", "Value", "" });
                    _map.Items.Add(lvi);
					lvi = new ListViewItem(new string[] { "Days", "Days", "Value", "" });
                    _map.Items.Add(lvi);
					lvi = new ListViewItem(new string[] { "DayOfMonth", "DayOfMonth", "Value", "" });
                    _map.Items.Add(lvi);
					lvi = new ListViewItem(new string[] { "Weeks", "Weeks", "Value", "" });
                    _map.Items.Add(lvi);
					lvi = new ListViewItem(new string[] { "DaysOfWeek", "DaysOfWeek", "Value", "" });
                    _map.Items.Add(lvi);
					lvi = new ListViewItem(new string[] { "Months", "Months", "Value", "" });
                    _map.Items.Add(lvi);
					lvi = new ListViewItem(new string[] { "MonthOfYear", "MonthOfYear", "Value", "" });
                    _map.Items.Add(lvi);
					lvi = new ListViewItem(new string[] { "Occurrence", "Occurrence", "Value", "" });
                    _map.Items.Add(lvi);
					lvi = new ListViewItem(new string[] { "Day", "Day", "Value", "" });
                    _map.Items.Add(lvi);
					lvi = new ListViewItem(new string[] { "Interval", "Interval", "Value", "" });
                    _map.Items.Add(lvi);
					lvi = new ListViewItem(new string[] { "StartDate", "StartDate", "Value", "" });
                    _map.Items.Add(lvi);
					lvi = new ListViewItem(new string[] { "RecurrenceEnd", "RecurrenceEnd", "Value", "" });
                    _map.Items.Add(lvi);
					lvi = new ListViewItem(new string[] { "NumOccurrences", "NumOccurrences", "Value", "" });
                    _map.Items.Add(lvi);
					lvi = new ListViewItem(new string[] { "EndDate", "EndDate", "Value", "" });
                    _map.Items.Add(lvi);
                    // Master and Exceptions are shown under these names but are renamed to
                    // MasterInternal and ExceptionsInternal by the Collection getter, and renamed
                    // back by the setter.
                    lvi = new ListViewItem(new string[] { "Master", "Master", "Many-to-one", "" });
                    _map.Items.Add(lvi);
					// A Many-to-many row is bound through the table name in subitem 3, so it
					// counts as bound even though subitem 1 is empty.
					lvi = new ListViewItem(new string[] { "Exceptions", "", "Many-to-many", "RecurrenceExceptions" });
                    _map.Items.Add(lvi);
                    break;
				case BoundPropertyType.RecurrenceException:
					lvi = new ListViewItem(new string[] { "(Id)", "Key", "Value", "" });
					_map.Items.Add(lvi);
					lvi = new ListViewItem(new string[] { "Item", "Item", "Many-to-one", "" });
					_map.Items.Add(lvi);
					lvi = new ListViewItem(new string[] { "Index", "Index", "Value", "" });
					_map.Items.Add(lvi);
					lvi = new ListViewItem(new string[] { "Deleted", "Deleted", "Value", "" });
					_map.Items.Add(lvi);
					break;
                case BoundPropertyType.Reminder:
					lvi = new ListViewItem(new string[] { "(Id)", "Key", "Value", "" });
                    _map.Items.Add(lvi);
					lvi = new ListViewItem(new string[] { "Type", "Type", "Value", "" });
                    _map.Items.Add(lvi);
					lvi = new ListViewItem(new string[] { "TimeInterval", "TimeInterval", "Value", "" });
                    _map.Items.Add(lvi);
					lvi = new ListViewItem(new string[] { "Time", "Time", "Value", "" });
                    _map.Items.Add(lvi);
					lvi = new ListViewItem(new string[] { "Message", "Message", "Value", "" });
                    _map.Items.Add(lvi);
                    break;
                case BoundPropertyType.CustomBrushes:
					lvi = new ListViewItem(new string[] { "(Id)", "Key", "Value", "" });
                    _map.Items.Add(lvi);
					lvi = new ListViewItem(new string[] { "PrimaryBrush", "PrimaryBrush", "Value", "" });
                    _map.Items.Add(lvi);
					lvi = new ListViewItem(new string[] { "SecondaryBrush", "SecondaryBrush", "Value", "" });
                    _map.Items.Add(lvi);
                    break;
                case BoundPropertyType.Style:
					lvi = new ListViewItem(new string[] { "(Id)", "Key", "Value", "" });
                    _map.Items.Add(lvi);
					lvi = new ListViewItem(new string[] { "Font", "Font", "Value", "" });
                    _map.Items.Add(lvi);
					lvi = new ListViewItem(new string[] { "TextColor", "TextColor", "Value", "" });
                    _map.Items.Add(lvi);
					lvi = new ListViewItem(new string[] { "TextAlignment", "TextAlignment", "Value", "" });
                    _map.Items.Add(lvi);
					lvi = new ListViewItem(new string[] { "BorderColorLight", "BorderColorLight", "Value", "" });
                    _map.Items.Add(lvi);
					lvi = new ListViewItem(new string[] { "BorderColorDark", "BorderColorDark", "Value", "" });
                    _map.Items.Add(lvi);
					lvi = new ListViewItem(new string[] { "BorderWidth", "BorderWidth", "Value", "" });
                    _map.Items.Add(lvi);
					lvi = new ListViewItem(new string[] { "BorderTopColor", "BorderTopColor", "Value", "" });
                    _map.Items.Add(lvi);
					lvi = new ListViewItem(new string[] { "BorderTopWidth", "BorderTopWidth", "Value", "" });
                    _map.Items.Add(lvi);
					lvi = new ListViewItem(new string[] { "BorderLeftColor", "BorderLeftColor", "Value", "" });
                    _map.Items.Add(lvi);
					lvi = new ListViewItem(new string[] { "BorderLeftWidth", "BorderLeftWidth", "Value", "" });
                    _map.Items.Add(lvi);
					lvi = new ListViewItem(new string[] { "BorderBottomColor", "BorderBottomColor", "Value", "" });
                    _map.Items.Add(lvi);
					lvi = new ListViewItem(new string[] { "BorderBottomWidth", "BorderBottomWidth", "Value", "" });
                    _map.Items.Add(lvi);
					lvi = new ListViewItem(new string[] { "BorderRightColor", "BorderRightColor", "Value", "" });
                    _map.Items.Add(lvi);
					lvi = new ListViewItem(new string[] { "BorderRightWidth", "BorderRightWidth", "Value", "" });
                    _map.Items.Add(lvi);
					lvi = new ListViewItem(new string[] { "LineColor", "LineColor", "Value", "" });
                    _map.Items.Add(lvi);
					lvi = new ListViewItem(new string[] { "FillColor", "FillColor", "Value", "" });
                    _map.Items.Add(lvi);
					lvi = new ListViewItem(new string[] { "Brush", "Brush", "Value", "" });
                    _map.Items.Add(lvi);
					lvi = new ListViewItem(new string[] { "HeaderFont", "HeaderFont", "Value", "" });
                    _map.Items.Add(lvi);
					lvi = new ListViewItem(new string[] { "HeaderTextColor", "HeaderTextColor", "Value", "" });
                    _map.Items.Add(lvi);
					lvi = new ListViewItem(new string[] { "HeaderBorderColorLight", "HeaderBorderColorLight", "Value", "" });
                    _map.Items.Add(lvi);
					lvi = new ListViewItem(new string[] { "HeaderBorderColorDark", "HeaderBorderColorDark", "Value", "" });
                    _map.Items.Add(lvi);
					lvi = new ListViewItem(new string[] { "HeaderBorderWidth", "HeaderBorderWidth", "Value", "" });
                    _map.Items.Add(lvi);
					lvi = new ListViewItem(new string[] { "HeaderBorderTopColor", "HeaderBorderTopColor", "Value", "" });
                    _map.Items.Add(lvi);
					lvi = new ListViewItem(new string[] { "HeaderBorderTopWidth", "HeaderBorderTopWidth", "Value", "" });
                    _map.Items.Add(lvi);
					lvi = new ListViewItem(new string[] { "HeaderBorderLeftColor", "HeaderBorderLeftColor", "Value", "" });
                    _map.Items.Add(lvi);
					lvi = new ListViewItem(new string[] { "HeaderBorderLeftWidth", "HeaderBorderLeftWidth", "Value", "" });
                    _map.Items.Add(lvi);
					lvi = new ListViewItem(new string[] { "HeaderBorderBottomColor", "HeaderBorderBottomColor", "Value", "" });
                    _map.Items.Add(lvi);
					lvi = new ListViewItem(new string[] { "HeaderBorderBottomWidth", "HeaderBorderBottomWidth", "Value", "" });
                    _map.Items.Add(lvi);
					lvi = new ListViewItem(new string[] { "HeaderBorderRightColor", "HeaderBorderRightColor", "Value", "" });
                    _map.Items.Add(lvi);
					lvi = new ListViewItem(new string[] { "HeaderBorderRightWidth", "HeaderBorderRightWidth", "Value", "" });
                    _map.Items.Add(lvi);
					lvi = new ListViewItem(new string[] { "HeaderTextAlignment", "HeaderTextAlignment", "Value", "" });
                    _map.Items.Add(lvi);
					lvi = new ListViewItem(new string[] { "HeaderBrush", "HeaderBrush", "Value", "" });
                    _map.Items.Add(lvi);
					lvi = new ListViewItem(new string[] { "Image", "Image", "Value", "" });
                    _map.Items.Add(lvi);
					lvi = new ListViewItem(new string[] { "ImageIndex", "ImageIndex", "Value", "" });
                    _map.Items.Add(lvi);
					lvi = new ListViewItem(new string[] { "ImageTransparency", "ImageTransparency", "Value", "" });
                    _map.Items.Add(lvi);
					lvi = new ListViewItem(new string[] { "ImageAlignment", "ImageAlignment", "Value", "" });
                    _map.Items.Add(lvi);
                    break;
                case BoundPropertyType.Item:
					lvi = new ListViewItem(new string[] { "(Id)", "Key", "Value", "" });
                    _map.Items.Add(lvi);
					lvi = new ListViewItem(new string[] { "AllDayEvent", "AllDayEvent", "Value", "" });
                    _map.Items.Add(lvi);
					lvi = new ListViewItem(new string[] { "Contacts", "", "Many-to-many", "ItemContacts" });
                    _map.Items.Add(lvi);
					lvi = new ListViewItem(new string[] { "DescriptionText", "DescriptionText", "Value", "" });
                    _map.Items.Add(lvi);
					lvi = new ListViewItem(new string[] { "EndTime", "EndTime", "Value", "" });
                    _map.Items.Add(lvi);
					lvi = new ListViewItem(new string[] { "HeaderText", "HeaderText", "Value", "" });
                    _map.Items.Add(lvi);
					lvi = new ListViewItem(new string[] { "Id", "Id", "Value", "" });
                    _map.Items.Add(lvi);
					lvi = new ListViewItem(new string[] { "ImageIndex", "ImageIndex", "Value", "" });
                    _map.Items.Add(lvi);
					lvi = new ListViewItem(new string[] { "Location", "Location", "Many-to-one", "" });
                    _map.Items.Add(lvi);
					lvi = new ListViewItem(new string[] { "Locked", "Locked", "Value", "" });
                    _map.Items.Add(lvi);
					lvi = new ListViewItem(new string[] { "OccurrenceIndex", "OccurrenceIndex", "Value", "" });
                    _map.Items.Add(lvi);
					lvi = new ListViewItem(new string[] { "Priority", "Priority", "Value", "" });
                    _map.Items.Add(lvi);
					lvi = new ListViewItem(new string[] { "RecurrenceState", "RecurrenceState", "Value", "" });
                    _map.Items.Add(lvi);
					lvi = new ListViewItem(new string[] { "Reminder", "Reminder", "Many-to-one", "" });
                    _map.Items.Add(lvi);
					lvi = new ListViewItem(new string[] { "Resources", "", "Many-to-many", "ItemResources" });
                    _map.Items.Add(lvi);
					lvi = new ListViewItem(new string[] { "SelectedStyle", "SelectedStyle", "Many-to-one", "" });
                    _map.Items.Add(lvi);
					lvi = new ListViewItem(new string[] { "StartTime", "StartTime", "Value", "" });
                    _map.Items.Add(lvi);
					lvi = new ListViewItem(new string[] { "Style", "Style", "Many-to-one", "" });
                    _map.Items.Add(lvi);
					lvi = new ListViewItem(new string[] { "Tag", "Tag", "Value", "" });
                    _map.Items.Add(lvi);
					lvi = new ListViewItem(new string[] { "Task", "Task", "Many-to-one", "" });
                    _map.Items.Add(lvi);
					lvi = new ListViewItem(new string[] { "Visible", "Visible", "Value", "" });
                    _map.Items.Add(lvi);
					lvi = new ListViewItem(new string[] { "PointedStyle", "PointedStyle", "Many-to-one", "" });
                    _map.Items.Add(lvi);
					lvi = new ListViewItem(new string[] { "PointedSelectedStyle", "PointedSelectedStyle", "Many-to-one", "" });
                    _map.Items.Add(lvi);
					lvi = new ListViewItem(new string[] { "AllowChangeStart", "AllowChangeStart", "Value", "" });
                    _map.Items.Add(lvi);
					lvi = new ListViewItem(new string[] { "AllowChangeEnd", "AllowChangeEnd", "Value", "" });
                    _map.Items.Add(lvi);
					lvi = new ListViewItem(new string[] { "AllowMove", "AllowMove", "Value", "" });
                    _map.Items.Add(lvi);
                    break;
                case BoundPropertyType.Contact:
					lvi = new ListViewItem(new string[] { "(Id)", "Key", "Value", "" });
                    _map.Items.Add(lvi);
					lvi = new ListViewItem(new string[] { "Address", "Address", "Value", "" });
                    _map.Items.Add(lvi);
					lvi = new ListViewItem(new string[] { "CustomBrushes", "CustomBrushes", "Many-to-one", "" });
                    _map.Items.Add(lvi);
					lvi = new ListViewItem(new string[] { "Email", "Email", "Value", "" });
                    _map.Items.Add(lvi);
					lvi = new ListViewItem(new string[] { "FirstName", "FirstName", "Value", "" });
                    _map.Items.Add(lvi);
					lvi = new ListViewItem(new string[] { "Id", "Id", "Value", "" });
                    _map.Items.Add(lvi);
					lvi = new ListViewItem(new string[] { "LastName", "LastName", "Value", "" });
                    _map.Items.Add(lvi);
					lvi = new ListViewItem(new string[] { "MiddleName", "MiddleName", "Value", "" });
                    _map.Items.Add(lvi);
					lvi = new ListViewItem(new string[] { "Name", "Name", "Value", "" });
                    _map.Items.Add(lvi);
					lvi = new ListViewItem(new string[] { "Phone", "Phone", "Value", "" });
                    _map.Items.Add(lvi);
					lvi = new ListViewItem(new string[] { "Tag", "Tag", "Value", "" });
                    _map.Items.Add(lvi);
                    break;
                case BoundPropertyType.Location:
					lvi = new ListViewItem(new string[] { "(Id)", "Key", "Value", "" });
                    _map.Items.Add(lvi);
					lvi = new ListViewItem(new string[] { "Address", "Address", "Value", "" });
                    _map.Items.Add(lvi);
					lvi = new ListViewItem(new string[] { "City", "City", "Value", "" });
                    _map.Items.Add(lvi);
					lvi = new ListViewItem(new string[] { "CustomBrushes", "CustomBrushes", "Many-to-one", "" });
                    _map.Items.Add(lvi);
					lvi = new ListViewItem(new string[] { "Country", "Country", "Value", "" });
                    _map.Items.Add(lvi);
					lvi = new ListViewItem(new string[] { "Id", "Id", "Value", "" });
                    _map.Items.Add(lvi);
					lvi = new ListViewItem(new string[] { "Name", "Name", "Value", "" });
                    _map.Items.Add(lvi);
					lvi = new ListViewItem(new string[] { "State", "State", "Value", "" });
                    _map.Items.Add(lvi);
					lvi = new ListViewItem(new string[] { "Tag", "Tag", "Value", "" });
                    _map.Items.Add(lvi);
					lvi = new ListViewItem(new string[] { "ZipCode", "ZipCode", "Value", "" });
                    _map.Items.Add(lvi);
                    break;
                case BoundPropertyType.Resource:
					lvi = new ListViewItem(new string[] { "(Id)", "Key", "Value", "" });
                    _map.Items.Add(lvi);
					lvi = new ListViewItem(new string[] { "CustomBrushes", "CustomBrushes", "Many-to-one", "" });
                    _map.Items.Add(lvi);
					lvi = new ListViewItem(new string[] { "Id", "Id", "Value", "" });
                    _map.Items.Add(lvi);
					lvi = new ListViewItem(new string[] { "Name", "Name", "Value", "" });
                    _map.Items.Add(lvi);
					lvi = new ListViewItem(new string[] { "Tag", "Tag", "Value", "" });
                    _map.Items.Add(lvi);
                    break;
                case BoundPropertyType.Task:
					lvi = new ListViewItem(new string[] { "(Id)", "Key", "Value", "" });
                    _map.Items.Add(lvi);
					lvi = new ListViewItem(new string[] { "ActualCost", "ActualCost", "Value", "" });
                    _map.Items.Add(lvi);
					lvi = new ListViewItem(new string[] { "ActualDuration", "ActualDuration", "Value", "" });
                    _map.Items.Add(lvi);
					lvi = new ListViewItem(new string[] { "ActualEnd", "ActualEnd", "Value", "" });
                    _map.Items.Add(lvi);
					lvi = new ListViewItem(new string[] { "ActualStart", "ActualStart", "Value", "" });
                    _map.Items.Add(lvi);
					lvi = new ListViewItem(new string[] { "CustomBrushes", "CustomBrushes", "Many-to-one", "" });
                    _map.Items.Add(lvi);
					lvi = new ListViewItem(new string[] { "Details", "Details", "Value", "" });
                    _map.Items.Add(lvi);
					lvi = new ListViewItem(new string[] { "DueDate", "DueDate", "Value", "" });
                    _map.Items.Add(lvi);
					lvi = new ListViewItem(new string[] { "EstimatedCost", "EstimatedCost", "Value", "" });
                    _map.Items.Add(lvi);
					lvi = new ListViewItem(new string[] { "EstimatedDuration", "EstimatedDuration", "Value", "" });
                    _map.Items.Add(lvi);
					lvi = new ListViewItem(new string[] { "Id", "Id", "Value", "" });
                    _map.Items.Add(lvi);
					lvi = new ListViewItem(new string[] { "ImageIndex", "ImageIndex", "Value", "" });
                    _map.Items.Add(lvi);
					lvi = new ListViewItem(new string[] { "Name", "Name", "Value", "" });
                    _map.Items.Add(lvi);
					lvi = new ListViewItem(new string[] { "Priority", "Priority", "Value", "" });
                    _map.Items.Add(lvi);
					lvi = new ListViewItem(new string[] { "Progress", "Progress", "Value", "" });
                    _map.Items.Add(lvi);
					lvi = new ListViewItem(new string[] { "Reminder", "Reminder", "Many-to-one", "" });
                    _map.Items.Add(lvi);
					lvi = new ListViewItem(new string[] { "StartDate", "StartDate", "Value", "" });
                    _map.Items.Add(lvi);
					lvi = new ListViewItem(new string[] { "Status", "Status", "Value", "" });
                    _map.Items.Add(lvi);
					lvi = new ListViewItem(new string[] { "Subject", "Subject", "Value", "" });
                    _map.Items.Add(lvi);
					lvi = new ListViewItem(new string[] { "Tag", "Tag", "Value", "" });
                    _map.Items.Add(lvi);
                    break;				
            }

            // Setting index 0 raises _cbDataSourceType_SelectedIndexChanged. That handler is
            // guarded by _selectingDataSourceType rather than _selecting, so it runs its Data set
            // pass over all rows. No row built above is Reference or Collection, so the pass only
            // sets colors. Every row has subitem 1 or 3 filled, so every row ends up black.
            _selecting = true;
            _cbDataSourceType.SelectedIndex = 0;
            _selecting = false;
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// The designer container is released only on an explicit dispose; the base call runs
			// in both cases.
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
		
		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
        {
			this._map = new System.Windows.Forms.ListView();
			this._colProperty = new System.Windows.Forms.ColumnHeader();
			this._colMappedField = new System.Windows.Forms.ColumnHeader();
			this._colType = new System.Windows.Forms.ColumnHeader();
			this._colManyToMany = new System.Windows.Forms.ColumnHeader();
			this._cbMappedField = new System.Windows.Forms.ComboBox();
			this._cbType = new System.Windows.Forms.ComboBox();
			this._cbManyToManyTable = new System.Windows.Forms.ComboBox();
			this._cbDataSourceType = new System.Windows.Forms.ComboBox();
			this._lbDataSourceType = new System.Windows.Forms.Label();
			this._chkBind = new System.Windows.Forms.CheckBox();
			this.SuspendLayout();
			// 
			// _map
			// 
			this._map.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
			this._colProperty,
			this._colMappedField,
			this._colType,
			this._colManyToMany});
			this._map.FullRowSelect = true;
			this._map.HideSelection = false;
			this._map.Location = new System.Drawing.Point(12, 39);
			this._map.Name = "_map";
			this._map.Size = new System.Drawing.Size(531, 265);
			this._map.TabIndex = 4;
			this._map.UseCompatibleStateImageBehavior = false;
			this._map.View = System.Windows.Forms.View.Details;
			this._map.SelectedIndexChanged += new System.EventHandler(this._map_SelectedIndexChanged);
			// 
			// _colProperty
			// 
			this._colProperty.Text = "Planner.NET Property";
			this._colProperty.Width = 141;
			// 
			// _colMappedField
			// 
			this._colMappedField.Text = "Data Source Property";
			this._colMappedField.Width = 159;
			// 
			// _colType
			// 
			this._colType.Text = "Type";
			this._colType.Width = 86;
			// 
			// _colManyToMany
			// 
			this._colManyToMany.Text = "Many-to-many Table";
			this._colManyToMany.Width = 120;
			// 
			// _cbMappedField
			// 
			this._cbMappedField.FormattingEnabled = true;
			this._cbMappedField.Location = new System.Drawing.Point(154, 310);
			this._cbMappedField.Name = "_cbMappedField";
			this._cbMappedField.Size = new System.Drawing.Size(158, 21);
			this._cbMappedField.TabIndex = 6;
			this._cbMappedField.Visible = false;
			this._cbMappedField.TextChanged += new System.EventHandler(this._cbMappedField_TextChanged);
			// 
			// _cbType
			// 
			this._cbType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this._cbType.FormattingEnabled = true;
			this._cbType.Items.AddRange(new object[] {
			"Value",
			"Reference",
			"Collection",
			"Many-to-one",
			"Many-to-many"});
			this._cbType.Location = new System.Drawing.Point(313, 310);
			this._cbType.Name = "_cbType";
			this._cbType.Size = new System.Drawing.Size(85, 21);
			this._cbType.TabIndex = 6;
			this._cbType.Visible = false;
			this._cbType.SelectedIndexChanged += new System.EventHandler(this._cbType_SelectedIndexChanged);
			// 
			// _cbManyToManyTable
			// 
			this._cbManyToManyTable.FormattingEnabled = true;
			this._cbManyToManyTable.Location = new System.Drawing.Point(399, 310);
			this._cbManyToManyTable.Name = "_cbManyToManyTable";
			this._cbManyToManyTable.Size = new System.Drawing.Size(119, 21);
			this._cbManyToManyTable.TabIndex = 6;
			this._cbManyToManyTable.Visible = false;
			this._cbManyToManyTable.TextChanged += new System.EventHandler(this._cbManyToManyTable_TextChanged);
			// 
			// _cbDataSourceType
			// 
			this._cbDataSourceType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this._cbDataSourceType.FormattingEnabled = true;
			this._cbDataSourceType.Items.AddRange(new object[] {
			"Data set",
			"Business object",
			"Custom"});
			this._cbDataSourceType.Location = new System.Drawing.Point(313, 12);
			this._cbDataSourceType.Name = "_cbDataSourceType";
			this._cbDataSourceType.Size = new System.Drawing.Size(85, 21);
			this._cbDataSourceType.TabIndex = 6;
			this._cbDataSourceType.SelectedIndexChanged += new System.EventHandler(this._cbDataSourceType_SelectedIndexChanged);
			// 
			// _lbDataSourceType
			// 
			this._lbDataSourceType.AutoSize = true;
			this._lbDataSourceType.Location = new System.Drawing.Point(216, 15);
			this._lbDataSourceType.Name = "_lbDataSourceType";
			this._lbDataSourceType.Size = new System.Drawing.Size(91, 13);
			this._lbDataSourceType.TabIndex = 7;
			this._lbDataSourceType.Text = "Data source type:";
			// 
			// _chkBind
			// 
			this._chkBind.AutoSize = true;
			this._chkBind.Checked = true;
			this._chkBind.CheckState = System.Windows.Forms.CheckState.Checked;
			this._chkBind.Location = new System.Drawing.Point(101, 312);
			this._chkBind.Name = "_chkBind";
			this._chkBind.Size = new System.Drawing.Size(47, 17);
			this._chkBind.TabIndex = 8;
			this._chkBind.Text = "Bind";
			this._chkBind.UseVisualStyleBackColor = true;
			this._chkBind.Visible = false;
			this._chkBind.CheckedChanged += new System.EventHandler(this._chkBind_CheckedChanged);
			// 
			// BoundPropertyListForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(555, 343);
			this.Controls.Add(this._chkBind);
			this.Controls.Add(this._lbDataSourceType);
			this.Controls.Add(this._cbManyToManyTable);
			this.Controls.Add(this._cbDataSourceType);
			this.Controls.Add(this._cbType);
			this.Controls.Add(this._cbMappedField);
			this.Controls.Add(this._map);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "BoundPropertyListForm";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "BoundProperty List Editor";
			this.ResumeLayout(false);
			this.PerformLayout();

        }
        #endregion

        /// <summary>
        /// Shows the editors for the first selected row and loads its values, or hides them all
        /// when nothing is selected. For a Many-to-many row the table combo replaces the field
        /// combo; for any other type it is the other way round.
        /// </summary>
        private void _map_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            if (_map.SelectedItems.Count > 0)
            {
                _chkBind.Visible = true;
                _cbMappedField.Visible = true;
                _cbType.Visible = true;
                _cbManyToManyTable.Visible = true;

                ListViewItem item = _map.SelectedItems[0];
                if (item.SubItems[2].Text != "Many-to-many")
                    _cbManyToManyTable.Visible = false;
                else
                    _cbMappedField.Visible = false;

                // Loading the combos raises their change handlers. _selecting makes those handlers
                // return, so the values being loaded are not written back into the row.
                _selecting = true;
                _cbMappedField.Text = item.SubItems[1].Text;
                _cbType.SelectedItem = item.SubItems[2].Text;
                _cbManyToManyTable.Text = item.SubItems[3].Text;
                _selecting = false;

                // Checkbox
                if ((item.SubItems[1].Text == "") && (item.SubItems[3].Text == ""))
                    _chkBind.Checked = false;
                else
                    _chkBind.Checked = true;

                // Bind is unchecked exactly when subitems 1 and 3 are both empty. When Checked
                // actually changes, _chkBind_CheckedChanged runs without any _selecting guard. For
                // an unbound row it clears the two already empty subitems and grays the row, which
                // changes nothing. The editors are then hidden here.
                if (!_chkBind.Checked)
                {
                    _cbMappedField.Visible = false;
                    _cbType.Visible = false;
                    _cbManyToManyTable.Visible = false;
                }
            }
            else
            {
                // With no selection the Bind box is hidden too, so no editor can be used without a
                // row to write to.
                _chkBind.Visible = false;
                _cbMappedField.Visible = false;
                _cbType.Visible = false;
                _cbManyToManyTable.Visible = false;
            }
        }

        /// <summary>
        /// Copies the typed or picked source member into subitem 1 of the selected row and recolors
        /// the row.
        /// </summary>
        private void _cbMappedField_TextChanged(object sender, System.EventArgs e)
        {
            // Returns at once while _map_SelectedIndexChanged or the data source pass is loading
            // this combo.
            if (_selecting) return;

            if (_map.SelectedItems.Count > 0)
            {
                ListViewItem item = _map.SelectedItems[0];

                item.SubItems[1].Text = _cbMappedField.Text;

                // Example: on a row whose subitem 3 is empty, erasing the text turns the row gray,
                // and typing the first character turns it black again.
                if ((item.SubItems[1].Text == "") && (item.SubItems[3].Text == ""))
                    item.ForeColor = System.Drawing.Color.Gray;
                else
                    item.ForeColor = System.Drawing.Color.Black;
            }
        }

        /// <summary>
        /// Writes the chosen type into subitem 2, then keeps the row and the data source type combo
        /// consistent. Reference and Collection belong to Business object (index 1), and
        /// Many-to-one and Many-to-many belong to Data set (index 0). Choosing a type outside the
        /// current kind moves the combo to Custom (index 2); Value leaves it alone.
        /// </summary>
        private void _cbType_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            if (_selecting) return;

            if (_map.SelectedItems.Count > 0)
            {
                ListViewItem item = _map.SelectedItems[0];
                item.SubItems[2].Text = _cbType.Text;

                // Automatically select 'Custom' from the source type combo if
                // a collection or reference property is set
                _selectingDataSourceType = true;
                // Example: with Data set selected, choosing Reference sets the combo to 2; with
                // Business object selected it stays at 1. Custom stays Custom in both checks.
                if ((_cbType.Text == "Reference") || (_cbType.Text == "Collection"))
                {
                    if (_cbDataSourceType.SelectedIndex != 1)
                        _cbDataSourceType.SelectedIndex = 2;
                }
                
                // Automatically select 'Custom' from the source type combo if
                // a many-to-one property is set
                if ((_cbType.Text == "Many-to-one") || (_cbType.Text == "Many-to-many"))
                {
                    // With Business object selected, picking Many-to-one or Many-to-many moves the
                    // combo to Custom.
                    if (_cbDataSourceType.SelectedIndex != 0)
                        _cbDataSourceType.SelectedIndex = 2;
                }

                // A row keeps only one of its two link names. Many-to-many keeps the table in
                // subitem 3 and drops the member in subitem 1, and any other type does the
                // opposite. The dropped text is lost, and switching the type back does not restore
                // it.
                if (_cbType.Text == "Many-to-many")
                {
                    _cbMappedField.Visible = false;
                    _cbManyToManyTable.Visible = true;
                    item.SubItems[1].Text = "";
                }
                else
                {
                    _cbMappedField.Visible = true;
                    _cbManyToManyTable.Visible = false;
                    item.SubItems[3].Text = "";
                }


                if ((item.SubItems[1].Text == "") && (item.SubItems[3].Text == ""))
                    item.ForeColor = System.Drawing.Color.Gray;
                else
                    item.ForeColor = System.Drawing.Color.Black;
                // Cleared only at the end, after any change to _cbDataSourceType above has already
                // raised and finished its handler.
                _selectingDataSourceType = false;
            }
        }

        /// <summary>
        /// Works like _cbMappedField_TextChanged but for subitem 3, the many-to-many table, and
        /// applies the same gray rule for unbound rows.
        /// </summary>
        private void _cbManyToManyTable_TextChanged(object sender, System.EventArgs e)
        {
            if (_selecting) return;

            if (_map.SelectedItems.Count > 0)
            {
                ListViewItem item = _map.SelectedItems[0];

                item.SubItems[3].Text = _cbManyToManyTable.Text;

                if ((item.SubItems[1].Text == "") && (item.SubItems[3].Text == ""))
                    item.ForeColor = System.Drawing.Color.Gray;
                else
                    item.ForeColor = System.Drawing.Color.Black;
            }
        }

        /// <summary>
        /// When the user picks Data set or Business object, rewrites every row's type to that
        /// kind's equivalent and drops the link name that kind does not use. Custom leaves the rows
        /// unchanged, so mixed types survive. Changes made by _cbType_SelectedIndexChanged are
        /// skipped through _selectingDataSourceType.
        /// </summary>
        private void _cbDataSourceType_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            if (_selectingDataSourceType)
                return;

            // Custom needs no conversion, so the rows keep whatever mix of types they hold.
            if (_cbDataSourceType.SelectedIndex == 2)
                return;

            ListViewItem item;

            // Dataset
            if (_cbDataSourceType.SelectedIndex == 0)
            {
                // Data set pass, applied to every row and not only the selected one.
                foreach (object obj in _map.Items)
                {
                    item = (ListViewItem)obj;

                    // The three checks run in order on the same row, so a Collection row first
                    // becomes Many-to-many and then loses subitem 1. Example: a Collection row
                    // with member "Items" and no table ends up as Many-to-many with both names
                    // empty, and is drawn gray.
                    if (item.SubItems[2].Text == "Reference") item.SubItems[2].Text = "Many-to-one";
                    if (item.SubItems[2].Text == "Collection") item.SubItems[2].Text = "Many-to-many";
                    if (item.SubItems[2].Text == "Many-to-many") item.SubItems[1].Text = "";

                    // Only the selected row is shown in the editors, so only its _cbType value is
                    // resynchronised, with _selecting keeping that assignment from writing back. A
                    // row that is now Many-to-many gets the table combo in place of the field
                    // combo.
                    if (_map.SelectedItems.Count > 0)
                    {
                        if (_map.SelectedItems[0] == item)
                        {
                            _selecting = true;
                            _cbType.SelectedItem = item.SubItems[2].Text;
                            if (item.SubItems[2].Text == "Many-to-many")
                            {
                                _cbMappedField.Visible = false;
                                _cbManyToManyTable.Visible = true;
                            }
                            _selecting = false;
                        }
                    }

                    // Recolors after the clearing above, which turns a row gray when it had no
                    // table.
                    if ((item.SubItems[1].Text == "") && (item.SubItems[3].Text == ""))
                        item.ForeColor = System.Drawing.Color.Gray;
                    else
                        item.ForeColor = System.Drawing.Color.Black;
                }
            }

            // Business object
            _selecting = true;
            // Business object pass, the reverse mapping: Many-to-one becomes Reference and
            // Many-to-many becomes Collection. A Collection row then loses its table and keeps
            // only subitem 1. Example: Exceptions, Many-to-many with table RecurrenceExceptions
            // and an empty subitem 1, ends up as Collection with both names empty and is drawn
            // gray.
            if (_cbDataSourceType.SelectedIndex == 1)
            {
                foreach (object obj in _map.Items)
                {
                    item = (ListViewItem)obj;

                    if (item.SubItems[2].Text == "Many-to-one") 
                        item.SubItems[2].Text = "Reference";
                    if (item.SubItems[2].Text == "Many-to-many") 
                        item.SubItems[2].Text = "Collection";
                    if (item.SubItems[2].Text == "Collection")
                        item.SubItems[3].Text = "";

                    // For the selected row, resync _cbType. A Collection type brings back the
                    // field combo and hides the table combo.
                    if (_map.SelectedItems.Count > 0)
                    {
                        if (_map.SelectedItems[0] == item)
                        {
                            _selecting = true;
                            _cbType.SelectedItem = item.SubItems[2].Text;
                            if (item.SubItems[2].Text == "Collection")
                            {
                                _cbMappedField.Visible = true;
                                _cbManyToManyTable.Visible = false;
                            }
                            _selecting = false;
                        }
                    }

                    if ((item.SubItems[1].Text == "") && (item.SubItems[3].Text == ""))
                        item.ForeColor = System.Drawing.Color.Gray;
                    else
                        item.ForeColor = System.Drawing.Color.Black;
                }
            }
            _selecting = false;
        }

        /// <summary>
        /// Checking shows the editors that suit the selected row's type. Unchecking hides them,
        /// wipes the row's subitems 1 and 3, and grays the row. The type in subitem 2 is kept, but
        /// re-checking does not bring back the wiped names, so they must be picked again.
        /// </summary>
        private void _chkBind_CheckedChanged(object sender, System.EventArgs e)
        {
            ListViewItem item;

            if (_chkBind.Checked)
            {
                _cbMappedField.Visible = true;
                _cbType.Visible = true;
                _cbManyToManyTable.Visible = true;

                if (_map.SelectedItems.Count > 0)
                {
                    item = _map.SelectedItems[0];
                    if (item.SubItems[2].Text != "Many-to-many")
                        _cbManyToManyTable.Visible = false;
                    else
                        _cbMappedField.Visible = false;
                }
            }
            else
            {
                _cbMappedField.Visible = false;
                _cbType.Visible = false;
                _cbManyToManyTable.Visible = false;


                // _map_SelectedIndexChanged also lands here when it unchecks the box for an
                // unbound row; the clearing then changes nothing.
                if (_map.SelectedItems.Count > 0)
                {
                    item = _map.SelectedItems[0];
                    item.SubItems[1].Text = "";
                    item.SubItems[3].Text = "";
                    item.ForeColor = System.Drawing.Color.Gray;
                }
            }
        }

        /// <summary>
        /// Accepts a data source only if it is a list, a list source or an array, and only if it
        /// has no ListBindableAttribute whose ListBindable is false. A null or a Type fails the
        /// first test.
        /// </summary>
        private bool IsBindableDataSource(object dataSource)
        {
            if (!(dataSource is IListSource) && !(dataSource is IList) && !(dataSource is Array))
            {
                return false;
            }

            // Check for explicitly blocked lists
            var lbAttr = (ListBindableAttribute)System.ComponentModel.TypeDescriptor.GetAttributes(dataSource)[typeof(ListBindableAttribute)];
            if ((lbAttr != null) && (!lbAttr.ListBindable)) return false;

            return true;
        }

        /// <summary>
        /// A byte[] member is accepted without looking at its attributes. Any other member is
        /// rejected only when it carries ListBindable false, so members of every other type pass.
        /// </summary>
        private bool IsBindableDataMember(PropertyDescriptor property)
        {

            if (!typeof(byte[]).IsAssignableFrom(property.PropertyType))
            {
                var lbAttr = (ListBindableAttribute)property.Attributes[typeof(ListBindableAttribute)];
                if ((lbAttr != null) && (!lbAttr.ListBindable)) return false;
            }
            return true;
        }

        /// <summary>
        /// Gets the item properties of the list reached through dataMember. A new BindingContext is
        /// created on each call, so the lookup does not use the form's own binding context. A null
        /// manager gives a null result.
        /// </summary>
        private PropertyDescriptorCollection GetItemProperties(object dataSource, string dataMember)
        {
            var bm = new BindingContext();
            var cm = (CurrencyManager)bm[dataSource, dataMember];
            if (cm != null)
                return cm.GetItemProperties();
            else
                return null;
        }

        /// <summary>
        /// Same lookup without a data member, which gives the properties of the data source's own
        /// items. The Collection setter fills the table combo from these; for a DataSet they are
        /// its tables.
        /// </summary>
        private PropertyDescriptorCollection GetItemProperties(object dataSource)
        {
            var bm = new BindingContext();
            var cm = (CurrencyManager)bm[dataSource];
            if (cm != null)
                return cm.GetItemProperties();
            else
                return null;            
        }


		/// <summary>
		/// The getter reads the rows back as bound properties. The setter loads a list into the
		/// rows and fills the editor choices from that list's data source. Both use the same
		/// renaming of Master and Exceptions, so a list that is read back can be loaded again.
		/// </summary>
		public BoundPropertyList Collection
		{
			get 
			{		
				// Every row is emitted, in list order, including unbound rows with an empty member
				// and table.
				BoundPropertyList result = new BoundPropertyList();

				PropertyType pt;
                string column1, column2;

			    foreach(ListViewItem item in _map.Items)
				{
					// A type text that matches no case below falls back to Value.
					pt = PropertyType.Value;
					switch (item.SubItems[2].Text)
					{
						case "Value":pt = PropertyType.Value;break;
						case "Reference":pt = PropertyType.Reference;break;
						case "Collection":pt = PropertyType.Collection;break;
						case "Many-to-one":pt = PropertyType.ManyToOne;break;
                        case "Many-to-many":pt = PropertyType.ManyToMany;break;
					}

                    column1 = item.SubItems[0].Text;
                    column2 = item.SubItems[1].Text;

                    // The list uses MasterInternal and ExceptionsInternal for these two targets,
                    // while the rows show Master and Exceptions.
                    if (column1 == "Master") column1 = "MasterInternal";
                    if (column1 == "Exceptions") column1 = "ExceptionsInternal";

                    // The setter matches TargetMember against the row name and copies SourceMember
                    // into subitem 1. This argument order, member text first and row name second,
                    // must stay in step with that.
                    result.Add(new BoundProperty(
						column2, 
						column1, 
						pt, 
                        item.SubItems[3].Text));
				}

                return result;
			}

			// Applies each incoming property to the row with the same name. Rows that no property
			// names keep what they held, and properties that name no row are ignored.
			set 
			{				
                // pt records which data source kind the incoming types imply: -1 means none seen
                // yet, 0 Data set, 1 Business object, and 2 both kinds, giving Custom. These
                // values equal the _cbDataSourceType indexes, and Value types do not affect pt.
                int pt = -1; // 0 - many2one, 1 - ref colec, 2 - custom
                string column1;

                foreach (BoundProperty prop in value)
				{
                    foreach(ListViewItem item in _map.Items)
                    {
                        // Undo the getter's renaming before comparing with the row names.
                        column1 = prop.TargetMember;

                        if (column1 == "MasterInternal") column1 = "Master";
                        if (column1 == "ExceptionsInternal") column1 = "Exceptions";
                        
                        if (item.SubItems[0].Text == column1)
                        {
                            switch (prop.PropertyType)
                            {
                                case PropertyType.Value:
                                    item.SubItems[2].Text = "Value";
                                    break;
                                case PropertyType.Reference:
                                    item.SubItems[2].Text = "Reference";
                                    // Example: a Reference followed by a Many-to-one takes pt from
                                    // -1 to 1 and then to 2, while a second Reference leaves it at
                                    // 1. No branch lowers pt once it reaches 2.
                                    if (pt == -1) pt = 1;
                                    else if (pt == 0) pt = 2;
                                    break;
                                case PropertyType.Collection:
                                    item.SubItems[2].Text = "Collection";
                                    if (pt == -1) pt = 1;
                                    else if (pt == 0) pt = 2;
                                    break;
                                case PropertyType.ManyToOne:
                                    item.SubItems[2].Text = "Many-to-one";
                                    // Reached from 1, any Data set type makes the kinds mixed, so
                                    // pt becomes 2.
                                    if (pt == -1) pt = 0;
                                    else if (pt == 1) pt = 2;
                                    break;
                                case PropertyType.ManyToMany:
                                    item.SubItems[2].Text = "Many-to-many";
                                    if (pt == -1) pt = 0;
                                    else if (pt == 1) pt = 2;
                                    break;
                            }
                            // Member and table are copied as given. Only the gray case is set
                            // here; a bound row keeps the color it already has.
                            item.SubItems[1].Text = prop.SourceMember;
                            item.SubItems[3].Text = prop.ManyToManyTable;

                            if ((item.SubItems[1].Text == "") && (item.SubItems[3].Text == ""))
                            {
                                item.ForeColor = System.Drawing.Color.Gray;
                            }

                            // Stop at the first row with this name, so each property updates at
                            // most one row.
                            break;
                        }
                    }
                }

                // If no Reference, Collection, Many-to-one or Many-to-many type was seen, the data
                // source type combo keeps its current value.
                if (pt != -1)
                {
                    // _selecting does not guard _cbDataSourceType_SelectedIndexChanged. If the
                    // index actually changes to 0 or 1, its conversion pass runs over the rows
                    // just loaded; for 2 it returns at once.
                    _selecting = true;
                    _cbDataSourceType.SelectedIndex = pt;
                    _selecting = false;
                }


                // Populate the comboboxes

                object dataSource = value.DataSource;
                string dataMember = value.DataMember;

                // A Type is turned into an empty list of that type through BindingSource, so its
                // item properties can still be read. If that throws, dataSource stays a Type,
                // fails IsBindableDataSource, and neither combo gets any choices.
                if (dataSource is Type)
                {
                    try
                    {
                        BindingSource bs = new BindingSource();
                        bs.DataSource = dataSource;
                        dataSource = bs.List;
                    }
                    catch { }
                }

                // Fills the field combo with the item properties reached through DataMember. Names
                // are appended without clearing the combo first, so loading a list twice repeats
                // them.
                if (IsBindableDataSource(dataSource))
                {
                    var properties = GetItemProperties(dataSource, dataMember);
                    if (properties != null)
                    {
                        for (int i = 0; i < properties.Count; i++)
                        {
                            var pd = properties[i];
                            if (IsBindableDataMember(pd))
                            {                                
                                // Skips members whose declared type is exactly IBindingList. The
                                // check is by equality, so types that only implement that
                                // interface are still listed.
                                if (!pd.PropertyType.Equals(typeof(IBindingList)))
                                    _cbMappedField.Items.Add(pd.Name);
                            }
                        }
                    }
                }

                // Fills the table combo with the data source's own item properties, ignoring
                // DataMember, again by appending.
                if (IsBindableDataSource(dataSource))
                {
                    var properties = GetItemProperties(dataSource);
                    foreach (object obj in properties)
                    {
                        var pd = (PropertyDescriptor)obj;
                        if (IsBindableDataMember(pd))
                            _cbManyToManyTable.Items.Add(pd.Name);
                    }
                }
			}
		}
	}
}
