/*
 * Lets the user build a list of sort keys for a worksheet range and then sorts that range with
 * them. The constructor copies the range bounds, and InitForm fills the key list from the first
 * row or column. The control handlers then edit a shared SortOptions and a BindingList of SortItem
 * entries. The _lock flag stops the headers-checkbox handler from relabelling keys while a
 * direction change rebuilds the whole list. Sort turns the final state into the options, trims any
 * header row or column from the range, and runs the sort; nothing in this class calls it.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using IxvoTran.Spreadsheet;
namespace IxvoTran.Spreadsheet.WinForms
{
  public class SortForm : Form
  {
    /// <summary>
    /// Initializes a new instance of the SortForm class.
    /// </summary>
    public SortForm(Worksheet worksheet, CellRange range)
    {
      // Controls must exist before Localize and InitForm touch them. RegisterEvents comes last so
      // that the initial radio, checkbox and combo values set in InitForm do not fire handlers
      // that rebuild the key list or overwrite the options.
      InitializeComponent();
      _workbook = worksheet.Workbook;
      _worksheet = worksheet;
      _selection = range;

      _workbook.Localization.Localize(this);
      InitForm();

      RegisterEvents();
    }

    /// <summary>
    /// Key priority follows list order, because each item's SortKey is appended in the order shown
    /// in the list box. Direction and case sensitivity are read again from the controls here.
    /// </summary>
    public void Sort()
    {
      bool vertical = _rowRadBtn.Checked;
      _options.CaseSensitive = _caseSensChkBox.Checked;
      _options.Direction = vertical ? SortDirection.Rows : SortDirection.Columns;

      foreach (SortItem key in _keyList)
        _options.Keys.Add(key.Key);

      // With headers on, the first row (row direction) or first column (column direction) is
      // excluded. For example, rows 1..10 and columns 2..5 in row direction become rows 2..10 with
      // columns 2..5.
      if (_headersChkBox)
      {
        _selection.CellRef = new CellRef
        (vertical ? _left : _left + 1,
        vertical ? _top + 1 : _top,
        _right,
        _bottom,
        _worksheet.Name
        );
      }

      _selection.Sort(_options);
    }

    #region Fields

    SortOptions _options;
    Workbook _workbook;
    Worksheet _worksheet;
    CellRange _selection;
    /// <summary>
    /// Set only while radionBtn_CheckedChanged runs. It stops _headersCkBox_CheckedChanged from
    /// relabelling keys that are about to be rebuilt.
    /// </summary>
    bool _lock;
    /// <summary>
    /// Holds the state of the headers checkbox and is used by every method that builds key labels.
    /// </summary>
    bool _headersChkBox;
    /// <summary>
    /// Selection bounds taken once in InitForm. Later handlers and Sort use these copies rather
    /// than the range.
    /// </summary>
    int _top;
    int _bottom;
    int _left;
    int _right;
    BindingList<SortItem> _keyList;

    IContainer components;
    ListBox _keyListBox;
    Button _upBtn;
    Button _downBtn;
    Button _deleteBtn;
    Button _addBtn;
    GroupBox _directionGrpBox;
    RadioButton _columnRadBtn;
    RadioButton _rowRadBtn;
    CheckBox _caseSensChkBox;
    CheckBox _isNumberChKBox;
    GroupBox _orderGrpBox;
    RadioButton _descBtn;
    RadioButton _ascBtn;
    GroupBox _keysGrpBox;
    GroupBox _optionsGrpBox;
    ComboBox _localeCmboBox;
    Label _localeLabel;
    BufferedPanel _buttonPanel;
    Button _cancelBtn;
    Button _okBtn;
    CheckBox _headersCkBox;

    #endregion Fields

    #region Properties

    /// <summary>
    /// Used for the first locale entry. Without a worksheet it falls back to the thread's current
    /// culture.
    /// </summary>
    private CultureInfo WorksheetLocale
    {
      get
      {
        if (_worksheet != null)
          return _worksheet.Locale;
        return CultureInfo.CurrentCulture;
      }
    }

    #endregion Properties

    #region Methods
    private void InitForm()
    {
      _options = new SortOptions();
      _keyList = new BindingList<SortItem>();

      _top = _selection.Top;
      _left = _selection.Left;
      _right = _selection.Right;
      _bottom = _selection.Bottom;

      // A single-row selection spanning several columns can only be sorted across columns. In any
      // other shape the direction stays at whatever a new SortOptions starts with.
      if (_top == _bottom && _left != _right)
        _options.Direction = SortDirection.Columns;

      bool vertical = _options.Direction == SortDirection.Rows;
      if (vertical)
        _headersChkBox = _top != _bottom;
      else
        _headersChkBox = _left != _right;

      // Headers are assumed only when every cell of the first row or column holds data. One null
      // cell turns the assumption off.
      if (_worksheet != null && _headersChkBox)
      {
        int i = vertical ? _left : _top;
        while (i <= (vertical ? _right : _bottom))
        {
          // Cells is indexed column first, then row, so in row direction i walks the columns of
          // row _top.
          var data = vertical ? _worksheet.Cells[i, _top].Data : _worksheet.Cells[_left, i].Data;
          if (data == null)
          {
            _headersChkBox = false;
            break;
          }

          ++i;
        }
      }

      _columnRadBtn.Checked = !vertical;
      _rowRadBtn.Checked = vertical;

      // Entry 0 is the default entry carrying the worksheet LCID, and
      // localeCmboBox_SelectedIndexChanged maps it to a null locale. Union keeps every culture
      // entry because CultureItem compares by reference.
      _localeCmboBox.DataSource = (new CultureItem[] { new CultureItem(ResourceStrings.GetString(15483), WorksheetLocale.LCID) })
      .Union(
      CultureInfo.GetCultures(CultureTypes.SpecificCultures | CultureTypes.InstalledWin32Cultures)
        .Where(ci => !ci.IsNeutralCulture)
        .OrderBy(c => c.DisplayName)
        .Select(c => new CultureItem(c.DisplayName, c.LCID))
      ).ToList();

      _headersCkBox.Checked = _headersChkBox;
      _headersCkBox.Text = vertical ? _workbook.Localization[ResourceStrings.GetString(15540)] : _workbook.Localization[ResourceStrings.GetString(15446)];
      _headersCkBox.Enabled = vertical ? _top != _bottom : _left != _right;

      // One key is made per column (row direction) or per row, capped at Constants.MaxColumn - 1.
      // For example, columns 2..5 give keys 2, 3, 4 and 5, labelled with the header cell text or
      // with a prefix plus the column title.
      for (int i = (vertical ? _left : _top); i <= Math.Min(Constants.MaxColumn - 1, vertical ? _right : _bottom); i++)
      {
        SortKey key = new SortKey(i);
        if (_headersChkBox)
        {
          object cellValue = _worksheet.Cells[vertical ? i : _left, vertical ? _top : i].Value;
          _keyList.Add(new SortItem(cellValue != null ? cellValue.ToString() : vertical ? ResourceStrings.GetString(15534) + _worksheet.Columns[i].Title : ResourceStrings.GetString(15527) + _worksheet.Rows[i].Title, key));
        }
        else
          _keyList.Add(new SortItem(vertical ? ResourceStrings.GetString(15534) + _worksheet.Columns[i].Title : ResourceStrings.GetString(15527) + _worksheet.Rows[i].Title, key));
      }

      _keyListBox.DataSource = _keyList;

      // The delete button stays disabled while only one key exists, so the list cannot be emptied.
      if (_keyList.Count <= 1)
        _deleteBtn.Enabled = false;
    }
    private void RegisterEvents()
    {
      _rowRadBtn.CheckedChanged += radionBtn_CheckedChanged;
      _columnRadBtn.CheckedChanged += radionBtn_CheckedChanged;
      _localeCmboBox.SelectedIndexChanged += localeCmboBox_SelectedIndexChanged;
      _caseSensChkBox.CheckedChanged += _caseSensChkBox_CheckedChanged;
      _headersCkBox.CheckedChanged += _headersCkBox_CheckedChanged;
      _keyListBox.SelectedIndexChanged += _keyListBox_SelectedIndexChanged;
      _ascBtn.CheckedChanged += _ascBtn_CheckedChanged;
      // Both order buttons share one handler, which acts only for the button that became checked.
      _descBtn.CheckedChanged += _ascBtn_CheckedChanged;
      _isNumberChKBox.CheckedChanged += _isNumberChKBox_CheckedChanged;
    }
    /// <summary>
    /// Loads the selected key's settings into the number checkbox and order buttons. Those
    /// assignments fire their handlers, which write the same values back.
    /// </summary>
    private void EnableKeyControls()
    {
      if (_keyListBox.SelectedIndex == -1)
        return;

      var key = (SortItem)_keyListBox.SelectedItem;

      if (key != null)
      {
        _isNumberChKBox.Checked = key.Key.TreatTextAsNumber;
        _descBtn.Checked = key.Key.Order == SortOrder.Descending;
        _ascBtn.Checked = key.Key.Order == SortOrder.Ascending;
      }
    }
    private void OnUpBtnClicked(object s, EventArgs args)
    {
      if (_keyListBox.SelectedIndex <= 0)
        return;

      SortKeys(_keyListBox.SelectedIndex, _keyListBox.SelectedIndex - 1);
    }
    private void OnDownBtnClicked(object s, EventArgs args)
    {
      if (_keyListBox.SelectedIndex == -1 || _keyListBox.SelectedIndex == _keyListBox.Items.Count - 1)
        return;

      SortKeys(_keyListBox.SelectedIndex, _keyListBox.SelectedIndex + 1);
    }
    /// <summary>
    /// Moves the item with notifications off, then refreshes only the two affected rows.
    /// Reselecting the new index keeps the moved key selected, and the selection change refreshes
    /// the key controls.
    /// </summary>
    private void SortKeys(int older, int newer)
    {
      _keyList.RaiseListChangedEvents = false;
      SortItem key = _keyList[older];
      _keyList.RemoveAt(older);
      _keyList.Insert(newer, key);
      _keyList.RaiseListChangedEvents = true;
      _keyList.ResetItem(newer);
      _keyList.ResetItem(older);
      _keyListBox.SelectedIndex = newer;
    }
    private void AddSortKey(object sender, EventArgs e)
    {
      List<SortItem> items = new List<SortItem>();
      bool vertical = _options.Direction == SortDirection.Rows;
      // The candidates are every column or row of the selection, labelled the same way as in
      // InitForm.
      for (int i = (vertical ? _left : _top); i <= Math.Min(Constants.MaxColumn - 1, vertical ? _right : _bottom); i++)
      {
        var key = new SortKey(i);
        if (_headersChkBox)
        {
          object cellValue = _worksheet.Cells[vertical ? i : _left, vertical ? _top : i].Value;
          items.Add(new SortItem(cellValue != null ? cellValue.ToString() : vertical ? ResourceStrings.GetString(15802) + _worksheet.Columns[i].Title : ResourceStrings.GetString(15686) + _worksheet.Rows[i].Title, key));
        }
        else
          items.Add(new SortItem(vertical ? ResourceStrings.GetString(15802) + _worksheet.Columns[i].Title : ResourceStrings.GetString(15686) + _worksheet.Rows[i].Title, key));
      }

      SortDialog addKeyDlg = new SortDialog(items);
      _workbook.Localization.Localize(addKeyDlg);
      if (addKeyDlg.ShowDialog(this) == DialogResult.OK)
      {
        SortItem sortKeyToAdd = addKeyDlg.SelectedField;
        if (sortKeyToAdd != null)
        {
          // The new key goes just after the selection. With nothing selected, -1 + 1 gives index
          // 0. With three keys and the last one selected, toInsert is 3, which equals Count, so
          // Add is used.
          int toInsert = Math.Max(0, _keyListBox.SelectedIndex + 1);
          if (toInsert == _keyList.Count)
            _keyList.Add(sortKeyToAdd);
          else
            _keyList.Insert(toInsert, sortKeyToAdd);
          _keyListBox.SelectedIndex = toInsert;
        }
      }

      if (_keyList.Count > 1)
        _deleteBtn.Enabled = true;
    }
    private void OnSortKeyDeleted(object s, EventArgs args)
    {
      // Refuses to remove the last remaining key.
      if (_keyList.Count > 1)
        _keyList.RemoveAt(_keyListBox.SelectedIndex);
    }
    private void _headersCkBox_CheckedChanged(object s, EventArgs args)
    {
      // The stored value is updated before the lock check, so a direction change still sees the
      // new header state when it builds labels.
      _headersChkBox = _headersCkBox.Checked;
      if (_lock)
        return;

      if (_keyList.Count == 0)
        return;

      bool vertical = _options.Direction == SortDirection.Rows;

      _keyList.RaiseListChangedEvents = false;
      // Existing items are relabelled in place by their Key.Index, which keeps their order, sort
      // order and number settings. A single ResetBindings afterwards refreshes the list box once.
      for (int i = 0; i < _keyList.Count; i++)
      {
        SortItem key = _keyList[i];
        if (_headersChkBox)
        {
          object cellValue = _worksheet.Cells[vertical ? key.Key.Index : _left, vertical ? _top : key.Key.Index].Value;
          key.Text = cellValue != null ? cellValue.ToString() : vertical ? ResourceStrings.GetString(15834) + _worksheet.Columns[key.Key.Index].Title : ResourceStrings.GetString(15855) + _worksheet.Rows[key.Key.Index].Title;
        }
        else
          key.Text = vertical ? ResourceStrings.GetString(15834) + _worksheet.Columns[key.Key.Index].Title : ResourceStrings.GetString(15855) + _worksheet.Rows[key.Key.Index].Title;
      }
      _keyList.RaiseListChangedEvents = true;
      _keyList.ResetBindings();
    }
    private void radionBtn_CheckedChanged(object s, EventArgs args)
    {
      // Unchecking one radio button and checking the other raises two events. Only the newly
      // checked button continues, so the rebuild runs once.
      if (!((s as RadioButton).Checked))
        return;

      if (_lock)
        return;

      _lock = true;
      _options.Direction = (s == (object)_rowRadBtn) ? SortDirection.Rows : SortDirection.Columns;
      // Changing Checked raises _headersCkBox_CheckedChanged. Under _lock it only copies the new
      // value into _headersChkBox, which the loop below then uses.
      _headersCkBox.Checked = (_options.Direction == SortDirection.Rows) ? _top != _bottom : _left != _right;
      _headersCkBox.Enabled = (_options.Direction == SortDirection.Rows) ? _top != _bottom : _left != _right;
      _headersCkBox.Text = (_options.Direction == SortDirection.Rows) ? _workbook.Localization[ResourceStrings.GetString(8706)] : _workbook.Localization[ResourceStrings.GetString(8763)];

      bool vertical = _options.Direction == SortDirection.Rows;

      _keyList.RaiseListChangedEvents = false;
      // Changing direction throws away all keys and their order or number settings. The list is
      // then rebuilt from the other axis.
      _keyList.Clear();

      for (int i = vertical ? _left : _top; i <= Math.Min(Constants.MaxColumn - 1, vertical ? _right : _bottom); i++)
      {
        SortKey key = new SortKey(i);

        if (_headersChkBox)
        {
          object cellValue = _worksheet.Cells[vertical ? i : _left, vertical ? _top : i].Value;
          _keyList.Add(new SortItem(cellValue != null ? cellValue.ToString() : vertical ? ResourceStrings.GetString(8823) + _worksheet.Columns[i].Title : ResourceStrings.GetString(8816) + _worksheet.Rows[i].Title, key));
        }
        else
          _keyList.Add(new SortItem(vertical ? ResourceStrings.GetString(8823) + _worksheet.Columns[i].Title : ResourceStrings.GetString(8816) + _worksheet.Rows[i].Title, key));
      }

      _deleteBtn.Enabled = _keyList.Count > 1;

      _keyList.RaiseListChangedEvents = true;
      _keyList.ResetBindings();
      _lock = false;
    }
    private void localeCmboBox_SelectedIndexChanged(object s, EventArgs args)
    {
      if (_localeCmboBox.SelectedIndex == -1)
        return;
      // Index 0 is the default entry added in InitForm, which is stored as a null locale.
      if (_localeCmboBox.SelectedIndex == 0)
      {
        _options.Locale = null;
        return;
      }

      _options.Locale = CultureInfo.GetCultureInfo((_localeCmboBox.SelectedItem as CultureItem).Lcid);
    }
    private void _caseSensChkBox_CheckedChanged(object s, EventArgs e)
    {
      _options.CaseSensitive = _caseSensChkBox.Checked;
    }
    private void _ascBtn_CheckedChanged(object s, EventArgs args)
    {
      if (!((s as RadioButton).Checked))
        return;

      // Order is written into the SortKey of the selected item, so it goes with that key when keys
      // are moved.
      if (_keyListBox.SelectedIndex == -1)
        return;
      (_keyListBox.SelectedItem as SortItem).Key.Order =
        (s == (object)_ascBtn) ? SortOrder.Ascending : SortOrder.Descending;
    }
    private void _isNumberChKBox_CheckedChanged(object sender, EventArgs e)
    {
      if (_keyListBox.SelectedIndex == -1)
        return;

      (_keyListBox.SelectedItem as SortItem).Key.TreatTextAsNumber = _isNumberChKBox.Checked;
    }
    /// <summary>
    /// Draws each locale entry for the owner-drawn combo. A disabled state takes precedence over a
    /// selected one, and both brushes are disposed after every item.
    /// </summary>
    private void OnGetItemHeight(object s, DrawItemEventArgs args)
    {
      if (args.Index == -1)
        return;
      ComboBox comboBox = (s as ComboBox);
      args.DrawBackground();
      args.DrawFocusRectangle();
      Brush br;
      Brush textBr;
      if ((args.State & DrawItemState.Disabled) == DrawItemState.Disabled)
      {
        br = new SolidBrush(SystemColors.Control);
        textBr = new SolidBrush(SystemColors.ControlDark);
      }
      else if ((args.State & DrawItemState.Selected) == DrawItemState.Selected)
      {
        br = new SolidBrush(SystemColors.Highlight);
        textBr = new SolidBrush(SystemColors.HighlightText);
      }
      else
      {
        br = new SolidBrush(comboBox.BackColor);
        textBr = new SolidBrush(comboBox.ForeColor);
      }
      args.Graphics.FillRectangle(br, args.Bounds);
      CultureItem item = comboBox.Items[args.Index] as CultureItem;
      args.Graphics.DrawString(item.DisplayName, this.Font, textBr, args.Bounds);
      textBr.Dispose();
      br.Dispose();
    }
    private void _keyListBox_SelectedIndexChanged(object sender, EventArgs e)
    {
      EnableKeyControls();
    }
    protected override void Dispose(bool disposing)
    {
      if (disposing)
      {
        if (components != null)
          components.Dispose();
      }
      base.Dispose(disposing);
    }
    /// <summary>
    /// Builds and places the controls and wires the button clicks and the combo's DrawItem.
    /// DrawItem needs OwnerDrawFixed. OK and Cancel carry DialogResult values, so ShowDialog
    /// returns those results without extra code.
    /// </summary>
    private void InitializeComponent()
    {
      _keyListBox = new ListBox();
      _upBtn = new Button();
      _downBtn = new Button();
      _deleteBtn = new Button();
      _addBtn = new Button();
      _directionGrpBox = new GroupBox();
      _columnRadBtn = new RadioButton();
      _rowRadBtn = new RadioButton();
      _caseSensChkBox = new CheckBox();
      _isNumberChKBox = new CheckBox();
      _orderGrpBox = new GroupBox();
      _descBtn = new RadioButton();
      _ascBtn = new RadioButton();
      _keysGrpBox = new GroupBox();
      _optionsGrpBox = new GroupBox();
      _headersCkBox = new CheckBox();
      _localeCmboBox = new ComboBox();
      _localeLabel = new Label();
      _buttonPanel = new BufferedPanel();
      _cancelBtn = new Button();
      _okBtn = new Button();
      _directionGrpBox.SuspendLayout();
      _orderGrpBox.SuspendLayout();
      _keysGrpBox.SuspendLayout();
      _optionsGrpBox.SuspendLayout();
      _buttonPanel.SuspendLayout();
      SuspendLayout();

      _keyListBox.DisplayMember = ResourceStrings.GetString(8861);
      _keyListBox.FormattingEnabled = true;
      _keyListBox.HorizontalScrollbar = true;
      _keyListBox.Location = new Point(6, 19);
      _keyListBox.Name = ResourceStrings.GetString(8951);
      _keyListBox.Size = new Size(156, 121);
      _keyListBox.TabIndex = 0;

      _upBtn.Image = Properties.Resources.BitmapResource07;
      _upBtn.Location = new Point(168, 19);
      _upBtn.Name = ResourceStrings.GetString(8936);
      _upBtn.Size = new Size(46, 23);
      _upBtn.TabIndex = 1;
      _upBtn.UseVisualStyleBackColor = true;
      _upBtn.Click += OnUpBtnClicked;

      _downBtn.Image = Properties.Resources.BitmapResource06;
      _downBtn.Location = new Point(168, 48);
      _downBtn.Name = ResourceStrings.GetString(8942);
      _downBtn.Size = new Size(46, 23);
      _downBtn.TabIndex = 2;
      _downBtn.UseVisualStyleBackColor = true;
      _downBtn.Click += OnDownBtnClicked;

      _deleteBtn.Image = Properties.Resources.BitmapResource04;
      _deleteBtn.Location = new Point(168, 106);
      _deleteBtn.Name = ResourceStrings.GetString(8609);
      _deleteBtn.Size = new Size(46, 23);
      _deleteBtn.TabIndex = 4;
      _deleteBtn.UseVisualStyleBackColor = true;
      _deleteBtn.Click += OnSortKeyDeleted;

      _addBtn.Image = Properties.Resources.BitmapResource01;
      _addBtn.Location = new Point(168, 77);
      _addBtn.Name = ResourceStrings.GetString(9862);
      _addBtn.Size = new Size(46, 23);
      _addBtn.TabIndex = 3;
      _addBtn.UseVisualStyleBackColor = true;
      _addBtn.Click += AddSortKey;

      _directionGrpBox.Controls.Add(_columnRadBtn);
      _directionGrpBox.Controls.Add(_rowRadBtn);
      _directionGrpBox.Location = new Point(9, 46);
      _directionGrpBox.Name = ResourceStrings.GetString(9953);
      _directionGrpBox.Size = new Size(133, 67);
      _directionGrpBox.TabIndex = 2;
      _directionGrpBox.TabStop = false;
      _directionGrpBox.Text = ResourceStrings.GetString(9947);

      _columnRadBtn.AutoSize = true;
      _columnRadBtn.Location = new Point(6, 42);
      _columnRadBtn.Name = ResourceStrings.GetString(9932);
      _columnRadBtn.Size = new Size(78, 17);
      _columnRadBtn.TabIndex = 1;
      _columnRadBtn.Text = ResourceStrings.GetString(10034);
      _columnRadBtn.UseVisualStyleBackColor = true;

      _rowRadBtn.AutoSize = true;
      _rowRadBtn.Location = new Point(6, 19);
      _rowRadBtn.Name = ResourceStrings.GetString(10016);
      _rowRadBtn.Size = new Size(91, 17);
      _rowRadBtn.TabIndex = 0;
      _rowRadBtn.Text = ResourceStrings.GetString(10022);
      _rowRadBtn.UseVisualStyleBackColor = true;

      _caseSensChkBox.AutoSize = true;
      _caseSensChkBox.Location = new Point(148, 52);
      _caseSensChkBox.Name = ResourceStrings.GetString(10004);
      _caseSensChkBox.Size = new Size(94, 17);
      _caseSensChkBox.TabIndex = 3;
      _caseSensChkBox.Text = ResourceStrings.GetString(10012);
      _caseSensChkBox.UseVisualStyleBackColor = true;

      _isNumberChKBox.AutoSize = true;
      _isNumberChKBox.Location = new Point(220, 23);
      _isNumberChKBox.Name = ResourceStrings.GetString(10076);
      _isNumberChKBox.Size = new Size(123, 17);
      _isNumberChKBox.TabIndex = 5;
      _isNumberChKBox.Text = ResourceStrings.GetString(10161);
      _isNumberChKBox.UseVisualStyleBackColor = true;

      _orderGrpBox.Controls.Add(_descBtn);
      _orderGrpBox.Controls.Add(_ascBtn);
      _orderGrpBox.Location = new Point(220, 43);
      _orderGrpBox.Name = ResourceStrings.GetString(10930);
      _orderGrpBox.Size = new Size(123, 71);
      _orderGrpBox.TabIndex = 6;
      _orderGrpBox.TabStop = false;
      _orderGrpBox.Text = ResourceStrings.GetString(10982);

      _descBtn.AutoSize = true;
      _descBtn.Location = new Point(7, 44);
      _descBtn.Name = ResourceStrings.GetString(10391);
      _descBtn.Size = new Size(82, 17);
      _descBtn.TabIndex = 1;
      _descBtn.Text = ResourceStrings.GetString(10396);
      _descBtn.UseVisualStyleBackColor = true;

      _ascBtn.AutoSize = true;
      _ascBtn.Checked = true;
      _ascBtn.Location = new Point(7, 20);
      _ascBtn.Name = ResourceStrings.GetString(10377);
      _ascBtn.Size = new Size(75, 17);
      _ascBtn.TabIndex = 0;
      _ascBtn.TabStop = true;
      _ascBtn.Text = ResourceStrings.GetString(10383);
      _ascBtn.UseVisualStyleBackColor = true;

      _keysGrpBox.Controls.Add(_keyListBox);
      _keysGrpBox.Controls.Add(_orderGrpBox);
      _keysGrpBox.Controls.Add(_upBtn);
      _keysGrpBox.Controls.Add(_isNumberChKBox);
      _keysGrpBox.Controls.Add(_downBtn);
      _keysGrpBox.Controls.Add(_addBtn);
      _keysGrpBox.Controls.Add(_deleteBtn);
      _keysGrpBox.Location = new Point(12, 12);
      _keysGrpBox.Name = ResourceStrings.GetString(10489);
      _keysGrpBox.Size = new Size(350, 148);
      _keysGrpBox.TabIndex = 0;
      _keysGrpBox.TabStop = false;
      _keysGrpBox.Text = ResourceStrings.GetString(10465);

      _optionsGrpBox.Controls.Add(_headersCkBox);
      _optionsGrpBox.Controls.Add(_localeCmboBox);
      _optionsGrpBox.Controls.Add(_localeLabel);
      _optionsGrpBox.Controls.Add(_caseSensChkBox);
      _optionsGrpBox.Controls.Add(_directionGrpBox);
      _optionsGrpBox.Location = new Point(12, 166);
      _optionsGrpBox.Name = ResourceStrings.GetString(10475);
      _optionsGrpBox.Size = new Size(350, 121);
      _optionsGrpBox.TabIndex = 1;
      _optionsGrpBox.TabStop = false;
      _optionsGrpBox.Text = ResourceStrings.GetString(10452);

      _headersCkBox.AutoSize = true;
      _headersCkBox.Location = new Point(148, 75);
      _headersCkBox.Name = ResourceStrings.GetString(10435);
      _headersCkBox.Size = new Size(81, 17);
      _headersCkBox.TabIndex = 4;
      _headersCkBox.Text = ResourceStrings.GetString(10548);
      _headersCkBox.UseVisualStyleBackColor = true;

      _localeCmboBox.DrawMode = DrawMode.OwnerDrawFixed;
      _localeCmboBox.DropDownStyle = ComboBoxStyle.DropDownList;
      _localeCmboBox.DropDownWidth = 200;
      _localeCmboBox.FormattingEnabled = true;
      _localeCmboBox.Location = new Point(67, 19);
      _localeCmboBox.Name = ResourceStrings.GetString(10529);
      _localeCmboBox.Size = new Size(172, 21);
      _localeCmboBox.TabIndex = 1;
      _localeCmboBox.DrawItem += OnGetItemHeight;

      _localeLabel.AutoSize = true;
      _localeLabel.Location = new Point(6, 22);
      _localeLabel.Name = ResourceStrings.GetString(10539);
      _localeLabel.Size = new Size(55, 13);
      _localeLabel.TabIndex = 0;
      _localeLabel.Text = ResourceStrings.GetString(10517);

      _buttonPanel.Controls.Add(_cancelBtn);
      _buttonPanel.Controls.Add(_okBtn);
      _buttonPanel.Dock = DockStyle.Bottom;
      _buttonPanel.Location = new Point(0, 287);
      _buttonPanel.Name = ResourceStrings.GetString(10524);
      _buttonPanel.Size = new Size(374, 45);
      _buttonPanel.TabIndex = 2;

      _cancelBtn.Anchor = AnchorStyles.Top | AnchorStyles.Right;
      _cancelBtn.DialogResult = DialogResult.Cancel;
      _cancelBtn.Location = new Point(287, 10);
      _cancelBtn.Name = ResourceStrings.GetString(12160);
      _cancelBtn.Size = new Size(75, 23);
      _cancelBtn.TabIndex = 1;
      _cancelBtn.Text = ResourceStrings.GetString(12170);
      _cancelBtn.UseVisualStyleBackColor = true;

      _okBtn.Anchor = AnchorStyles.Top | AnchorStyles.Right;
      _okBtn.DialogResult = DialogResult.OK;
      _okBtn.Location = new Point(204, 10);
      _okBtn.Name = ResourceStrings.GetString(12275);
      _okBtn.Size = new Size(75, 23);
      _okBtn.TabIndex = 0;
      _okBtn.Text = ResourceStrings.GetString(12265);
      _okBtn.UseVisualStyleBackColor = true;

      AcceptButton = _okBtn;
      AutoScaleDimensions = new SizeF(6F, 13F);
      AutoScaleMode = AutoScaleMode.Font;
      CancelButton = _cancelBtn;
      ClientSize = new Size(374, 332);
      Controls.Add(_buttonPanel);
      Controls.Add(_optionsGrpBox);
      Controls.Add(_keysGrpBox);
      FormBorderStyle = FormBorderStyle.FixedDialog;
      MaximizeBox = false;
      MinimizeBox = false;
      Name = ResourceStrings.GetString(12266);
      ShowIcon = false;
      ShowInTaskbar = false;
      StartPosition = FormStartPosition.CenterParent;
      Text = ResourceStrings.GetString(12245);
      _directionGrpBox.ResumeLayout(false);
      _directionGrpBox.PerformLayout();
      _orderGrpBox.ResumeLayout(false);
      _orderGrpBox.PerformLayout();
      _keysGrpBox.ResumeLayout(false);
      _keysGrpBox.PerformLayout();
      _optionsGrpBox.ResumeLayout(false);
      _optionsGrpBox.PerformLayout();
      _buttonPanel.ResumeLayout(false);
      ResumeLayout(false);
    }
    #endregion Methods

    #region Helpers
    /// <summary>
    /// Pairs the text shown in the locale combo with the LCID used to look up the culture.
    /// </summary>
    class CultureItem
    {
      public CultureItem(string displayName, int lcid)
      {
        DisplayName = displayName;
        Lcid = lcid;
      }
      public string DisplayName { get; private set; }
      public int Lcid { get; private set; }
    }
    /// <summary>
    /// One entry in the key list, pairing display text with the SortKey passed to the options.
    /// </summary>
    internal class SortItem : INotifyPropertyChanged
    {
      string _text;
      SortKey _key;
      public SortItem(string text, SortKey key)
      {
        _text = text;
        _key = key;
      }
      public event PropertyChangedEventHandler PropertyChanged;
      public string Text
      {
        get { return _text; }
        set
        {
          // The change event is raised only when the value actually differs.
          if (value == _text)
            return;
          _text = value;
          if (PropertyChanged != null)
            PropertyChanged(this, new PropertyChangedEventArgs(ResourceStrings.GetString(15810)));
        }
      }
      public SortKey Key
      {
        get { return _key; }
        set
        {
          if (value == _key)
            return;
          _key = value;
          if (PropertyChanged != null)
            PropertyChanged(this, new PropertyChangedEventArgs(ResourceStrings.GetString(8742)));
        }
      }
    }
    #endregion Helpers

  }
}
