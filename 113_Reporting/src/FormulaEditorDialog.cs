/*
 * Provides a dialog for editing a formula in a syntax-aware rich text box, with a category tree of
 * keywords, report parameters, data fields, operators and functions that can be browsed, described
 * and inserted by double-click. The constructor builds a completion popup and a signature tip
 * label at runtime, loads the browsable methods of Functions by reflection and fills the tree,
 * whose node tags hold the lists shown in the items box. ProcessCmdKey drives the editing aids:
 * Ctrl+Space completes or opens the popup, Ctrl+Shift+Space and Shift+D9 show a signature tip, and
 * typed characters narrow or commit the popup selection. The popup and tip are placed relative to
 * the caret, and moving the tip also moves the popup below it. On OK the text is compiled, and the
 * dialog stays open if compilation throws.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using IxvoTran.Reporting;
using IxvoTran.Reporting.Design;

internal class FormulaEditorDialog : Form
{
	/// <summary>
	/// Inner padding of the completion popup on each side; it is added twice to both the width and
	/// the height in SizeCompletionPanel.
	/// </summary>
	private const int PopupPadding = 3;

	/// <summary>
	/// Extra pixels added to the popup width beyond the widest measured item text.
	/// </summary>
	private const int PopupExtraWidth = 50;

	/// <summary>
	/// Caps the popup height at this many rows; longer lists scroll inside the popup.
	/// </summary>
	private const int MaxVisibleItems = 10;

	/// <summary>
	/// Root object whose property values ResolvePropertyType walks for member completion; when
	/// null, that root never resolves.
	/// </summary>
	private object dataObject;

	private ClickFocusLabel tipLabel;

	private ImageListBox completionList;

	private Panel completionPanel;

	/// <summary>
	/// Methods offered for completion and looked up by ShowTip; filled by LoadFunctions in the
	/// constructor.
	/// </summary>
	private List<MethodInfo> functions;

	/// <summary>
	/// May be null; FindUniqueCompletion checks for that before enumerating.
	/// </summary>
	private PropertyDescriptorCollection dataFields;

	/// <summary>
	/// The report's own parameter list, also used as the tag of the parameters tree node.
	/// </summary>
	private List<ReportParameter> parameters;

	private IContainer components;

	private Button cancelButton;

	private Button okButton;

	private HighlightingRichTextBox editor;

	private TreeView categoryTree;

	private RichTextBox descriptionBox;

	private GroupBox descriptionGroup;

	private Label categoriesLabel;

	private Label itemsLabel;

	private ListBox itemsList;

	/// <summary>
	/// Created lazily by AppendSignature from the description box font, reused for every later
	/// signature, and disposed in Dispose.
	/// </summary>
	private Font italicFont;

	/// <summary>
	/// Reads and writes the editor text directly, so a value set before showing is what the user
	/// edits and what gets compiled on OK.
	/// </summary>
	public string DisplayedText
	{
		get
		{
			return editor.Text;
		}
		set
		{
			editor.Text = value;
		}
	}

	/// <summary>
	/// InitializeComponent must run first because BuildCategoryTree uses categoryTree and the tip
	/// label size is derived from the MinimumSize it sets.
	/// </summary>
	public FormulaEditorDialog(object dataObject, PropertyDescriptorCollection dataFields, Report report)
	{
		InitializeComponent();
		// Images are added in a fixed order, so their indices in the list are 0 to 3.
		ImageList imageList = new ImageList();
		imageList.ImageSize = new Size(16, 16);
		imageList.ColorDepth = ColorDepth.Depth32Bit;
		imageList.Images.Add(Resources.Field);
		imageList.Images.Add(Resources.DataField);
		imageList.Images.Add(Resources.Method);
		imageList.Images.Add(Resources.Property);
		completionList = new ImageListBox();
		completionList.ImageList = imageList;
		completionList.Dock = DockStyle.Fill;
		completionList.Confirm += OnCompletionConfirm;
		completionPanel = new Panel();
		completionPanel.Padding = new Padding(3);
		completionPanel.Controls.Add(completionList);
		completionPanel.Visible = false;
		completionPanel.Paint += OnCompletionPanelPaint;
		Controls.Add(completionPanel);
		// Bringing the popup and tip to the front keeps them drawn over the editor and the other
		// controls added earlier.
		completionPanel.BringToFront();
		tipLabel = new ClickFocusLabel();
		tipLabel.AutoSize = true;
		// With the 700 by 500 minimum size set in InitializeComponent, the tip label can grow to
		// at most 500 by 300 pixels before wrapping.
		tipLabel.MaximumSize = new Size(MinimumSize.Width - 200, MinimumSize.Height - 200);
		tipLabel.Visible = false;
		tipLabel.BackColor = SystemColors.Info;
		Controls.Add(tipLabel);
		tipLabel.BringToFront();
		this.dataObject = dataObject;
		LoadFunctions(typeof(Functions));
		this.dataFields = dataFields;
		parameters = report.Parameters;
		BuildCategoryTree(report);
	}

	/// <summary>
	/// GetMethods also returns inherited public methods, so only methods declared by the given type
	/// itself are kept. A method with no EditorBrowsable attribute is included; with one, only the
	/// Always state is included, and only the first attribute is checked.
	/// </summary>
	private void LoadFunctions(params Type[] types)
	{
		functions = new List<MethodInfo>();
		foreach (Type type in types)
		{
			foreach (MethodInfo methodInfo in type.GetMethods())
			{
				if (!methodInfo.DeclaringType.Equals(type))
				{
					continue;
				}
				object[] customAttributes = methodInfo.GetCustomAttributes(typeof(EditorBrowsableAttribute), inherit: false);
				if (customAttributes.Length == 0 || ((EditorBrowsableAttribute)customAttributes[0]).State == EditorBrowsableState.Always)
				{
					functions.Add(methodInfo);
				}
			}
		}
	}

	/// <summary>
	/// The tags set here decide what OnCategoryAfterSelect lists: method lists, the report
	/// parameter list or the data field collection. The operators and functions root nodes get no
	/// tag, so selecting them shows nothing; only their per-category child nodes carry method
	/// lists.
	/// </summary>
	private void BuildCategoryTree(Report report)
	{
		TreeNode keywordsNode = categoryTree.Nodes.Add(ResourceStrings.ahd(16284));
		TreeNode parametersNode = categoryTree.Nodes.Add(ResourceStrings.ahd(16363));
		TreeNode fieldsNode = categoryTree.Nodes.Add(ResourceStrings.ahd(16328));
		TreeNode operatorsNode = categoryTree.Nodes.Add(ResourceStrings.ahd(16351));
		TreeNode functionsNode = categoryTree.Nodes.Add(ResourceStrings.ahd(15506));
		List<MethodInfo> keywords = GetBrowsableMethods(typeof(Keywords));
		keywordsNode.Tag = keywords;
		parametersNode.Tag = report.Parameters;
		fieldsNode.Tag = dataFields;
		List<MethodInfo> operators = GetBrowsableMethods(typeof(global::IxvoTran.Reporting.Design.Operators));
		Dictionary<string, List<MethodInfo>> operatorGroups = GroupByCategory(operators);
		foreach (string key in operatorGroups.Keys)
		{
			operatorsNode.Nodes.Add(key).Tag = operatorGroups[key];
		}
		List<MethodInfo> functionList = GetBrowsableMethods(typeof(Functions));
		Dictionary<string, List<MethodInfo>> functionGroups = GroupByCategory(functionList);
		foreach (string key in functionGroups.Keys)
		{
			functionsNode.Nodes.Add(key).Tag = functionGroups[key];
		}
	}

	/// <summary>
	/// Applies the same declared-by-type and EditorBrowsable filter as LoadFunctions and returns
	/// the result instead of storing it.
	/// </summary>
	private List<MethodInfo> GetBrowsableMethods(Type type)
	{
		List<MethodInfo> list = new List<MethodInfo>();
		MethodInfo[] methods = type.GetMethods();
		foreach (MethodInfo methodInfo in methods)
		{
			if (!methodInfo.DeclaringType.Equals(type))
			{
				continue;
			}
			object[] customAttributes = methodInfo.GetCustomAttributes(typeof(EditorBrowsableAttribute), inherit: false);
			if (customAttributes.Length == 0 || ((EditorBrowsableAttribute)customAttributes[0]).State == EditorBrowsableState.Always)
			{
				list.Add(methodInfo);
			}
		}
		return list;
	}

	/// <summary>
	/// A Category attribute is split on ';', so a method tagged "Math;Text" is added to both
	/// groups. Methods without the attribute go under a single default key taken from a resource
	/// string. An attribute holding only separators yields no entries, and that method lands in no
	/// group.
	/// </summary>
	private Dictionary<string, List<MethodInfo>> GroupByCategory(List<MethodInfo> methods)
	{
		Dictionary<string, List<MethodInfo>> dictionary = new Dictionary<string, List<MethodInfo>>();
		foreach (MethodInfo item in methods)
		{
			object[] customAttributes = item.GetCustomAttributes(typeof(CategoryAttribute), inherit: false);
			string[] categories = null;
			if (customAttributes != null && customAttributes.Length != 0)
			{
				categories = ((CategoryAttribute)customAttributes[0]).Category.Split(new char[1] { ';' }, StringSplitOptions.RemoveEmptyEntries);
			}
			if (categories == null)
			{
				categories = new string[1] { ResourceStrings.ahd(15268) };
			}
			foreach (string key in categories)
			{
				if (!dictionary.TryGetValue(key, out var value))
				{
					value = new List<MethodInfo>();
					dictionary.Add(key, value);
				}
				value.Add(item);
			}
		}
		return dictionary;
	}

	/// <summary>
	/// Runs before the focused control sees the key; returning true consumes it, while falling
	/// through to the base lets the editor and the dialog's accept and cancel buttons handle it.
	/// </summary>
	protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
	{
		Keys modifiers = keyData & Keys.Modifiers;
		Keys keyCode = keyData & Keys.KeyCode;
		int code = (int)keyCode;
		if (keyCode == Keys.Return && modifiers == Keys.Control)
		{
			DialogResult = DialogResult.OK;
			Close();
			return true;
		}
		if (keyCode == Keys.Escape)
		{
			// Escape is consumed only when it has something to hide in the editor; otherwise it
			// reaches the base handling, where the cancel button closes the dialog.
			if (editor.Focused && (tipLabel.Visible || completionPanel.Visible))
			{
				HideCompletion();
				HideTip();
				return true;
			}
		}
		else if (modifiers == (Keys.Control | Keys.Shift) && keyCode == Keys.Space)
		{
			if (editor.Focused)
			{
				ShowTipForCurrentCall();
				return true;
			}
		}
		else if (modifiers == Keys.Control && keyCode == Keys.Space)
		{
			if (editor.Focused)
			{
				string word = editor.GetWordAtCaret();
				if (word == ResourceStrings.ahd(15294))
				{
					word = string.Empty;
				}
				// A single match among functions, data fields and prefixed parameter names is
				// inserted at once; with zero or several matches the word is tried as a member
				// path before falling back to the full popup.
				string completion = FindUniqueCompletion(word);
				if (!string.IsNullOrEmpty(completion))
				{
					editor.ReplaceCurrentWord(completion);
					HideCompletion();
				}
				else
				{
					// A non-null type means the word is a path into a report parameter or the data
					// object, so its last segment is completed against that type's properties.
					Type type = ResolveMemberType(word);
					if (type != null)
					{
						string property = FindUniqueProperty(type, editor.GetLastSegment(word));
						if (!string.IsNullOrEmpty(property))
						{
							editor.ReplaceCurrentWord(property);
							HideCompletion();
						}
						else
						{
							ShowPropertyCompletion(type, word);
						}
					}
					else
					{
						ShowCompletion(word);
					}
				}
				// Ctrl+Space is always consumed while the editor has focus, so the editor never
				// receives it.
				return true;
			}
		}
		else if (keyCode == Keys.OemPeriod)
		{
			// A pending popup choice is committed before the period is typed. The key itself is
			// not consumed here, so the editor still inserts it afterward.
			if (completionPanel.Visible)
			{
				InsertCompletion();
			}
			string word = editor.GetWordAtCaret();
			Type type = ResolveMemberType(word + ResourceStrings.ahd(15232));
			if (type != null)
			{
				ShowPropertyCompletion(type, word);
			}
		}
		else if (keyCode == Keys.Back)
		{
			// The editor has not yet deleted the character when this runs, so the word is
			// shortened by one here to match the text as it will be after the deletion.
			if (completionPanel.Visible)
			{
				string word = editor.GetWordAtCaret();
				bool endsWithSeparator = false;
				if (word.EndsWith(ResourceStrings.ahd(15232)))
				{
					endsWithSeparator = true;
				}
				if (word.Length > 0)
				{
					word = word.Substring(0, word.Length - 1);
				}
				if (endsWithSeparator)
				{
					string path = word;
					// Trims the path up to and including its last '.', so "x.y.z" resolves as
					// "x.y." and the popup lists the members one level up.
					int lastDot = path.LastIndexOf('.');
					if (lastDot != -1)
					{
						path = path.Substring(0, lastDot + 1);
					}
					Type type = ResolveMemberType(path);
					if (type != null)
					{
						ShowPropertyCompletion(type, word);
					}
					else
					{
						ShowCompletion(word);
					}
				}
				else
				{
					// Without a separator being removed, the popup keeps its items and only
					// reselects the entry matching the shortened last segment.
					completionList.SelectItemByText(editor.GetLastSegment(word));
				}
			}
		}
		else if (keyData == Keys.Up)
		{
			if (completionPanel.Visible)
			{
				if (completionList.SelectedIndex > 0)
				{
					completionList.SelectedIndex--;
				}
				editor.Focus();
				return true;
			}
		}
		else if (keyData == Keys.Down)
		{
			if (completionPanel.Visible)
			{
				if (completionList.SelectedIndex < completionList.Items.Count - 1)
				{
					completionList.SelectedIndex++;
				}
				editor.Focus();
				return true;
			}
		}
		else if (keyData == Keys.PageUp)
		{
			if (completionPanel.Visible)
			{
				// Steps ten rows and clamps at the top, so index 14 goes to 4 while index 7 goes
				// to 0.
				if (completionList.SelectedIndex > 10)
				{
					completionList.SelectedIndex -= 10;
				}
				else
				{
					completionList.SelectedIndex = 0;
				}
				editor.Focus();
				return true;
			}
		}
		else if (keyData == Keys.PageDown)
		{
			if (completionPanel.Visible)
			{
				// With 25 items, index 12 goes to 22 and index 20 is clamped to the last index,
				// 24.
				if (completionList.SelectedIndex < completionList.Items.Count - 10)
				{
					completionList.SelectedIndex += 10;
				}
				else
				{
					completionList.SelectedIndex = completionList.Items.Count - 1;
				}
				editor.Focus();
				return true;
			}
		}
		else if (keyData == Keys.Home)
		{
			if (completionPanel.Visible)
			{
				completionList.SelectedIndex = 0;
				editor.Focus();
				return true;
			}
		}
		else if (keyData == Keys.End)
		{
			if (completionPanel.Visible)
			{
				completionList.SelectedIndex = completionList.Items.Count - 1;
				editor.Focus();
				return true;
			}
		}
		else if (keyCode == Keys.Left || keyCode == Keys.Right || keyCode == Keys.Up || keyCode == Keys.Down || keyCode == Keys.PageUp || keyCode == Keys.PageDown || keyCode == Keys.Home || keyCode == Keys.End)
		{
			if (completionPanel.Visible)
			{
				HideCompletion();
			}
		}
		else if (keyCode == Keys.Return || keyCode == Keys.Tab)
		{
			if (!completionPanel.Visible)
			{
				// Auto-indent: the leading whitespace of the caret line is appended to a
				// resource-string start value. If any whitespace was found, that text is pasted
				// instead of the plain Enter; otherwise Enter reaches the editor unchanged.
				if (editor.Focused && keyCode == Keys.Return)
				{
					char[] lineChars = editor.GetCaretLineText().ToCharArray();
					string indent = ResourceStrings.ahd(15234);
					for (int i = 0; i < lineChars.Length && char.IsWhiteSpace(lineChars[i]); i++)
					{
						indent += lineChars[i];
					}
					if (indent != ResourceStrings.ahd(15234))
					{
						editor.PasteText(indent);
						editor.Focus();
						return true;
					}
				}
			}
			else
			{
				InsertCompletion();
				editor.Focus();
				return true;
			}
		}
		else
		{
			if (completionPanel.Visible)
			{
				// Shift+D9 commits the current choice before the character is typed.
				if (keyCode == Keys.D9 && modifiers == Keys.Shift)
				{
					InsertCompletion();
					editor.Focus();
				}
				else if ((code >= 65 && code <= 90) || (code >= 48 && code <= 57) || (keyCode == Keys.OemMinus && modifiers == Keys.Shift))
				{
					string word = editor.GetWordAtCaret();
					if (word == ResourceStrings.ahd(15294))
					{
						word = string.Empty;
					}
					word += keyCode == Keys.OemMinus ? '_' : (char)code;
					completionList.SelectItemByText(editor.GetLastSegment(word));
				}
				else if (keyCode != Keys.ShiftKey && keyCode != Keys.ControlKey && keyCode != Keys.Menu)
				{
					InsertCompletion();
					editor.Focus();
				}
			}
			// The character has not been inserted yet, so the word at the caret is the name in
			// front of the call being opened.
			if (editor.Focused && keyCode == Keys.D9 && modifiers == Keys.Shift)
			{
				ShowTip(editor.GetWordAtCaret());
			}
		}
		return base.ProcessCmdKey(ref msg, keyData);
	}

	protected override void OnSizeChanged(EventArgs e)
	{
		base.OnSizeChanged(e);
		// PositionTip repositions a visible popup too, so the popup is handled separately only
		// when no tip is shown. The null checks are needed because setting ClientSize inside
		// InitializeComponent raises this before the constructor creates these controls.
		if (tipLabel != null && tipLabel.Visible)
		{
			PositionTip();
			return;
		}
		if (completionPanel != null && completionPanel.Visible)
		{
			PositionCompletion();
		}
	}

	protected override void OnClosing(CancelEventArgs e)
	{
		if (DialogResult == DialogResult.OK)
		{
			try
			{
				// Only OK is validated; any exception from the compile counts as invalid, the user
				// is told through the host's IUIService when one is available or a message box
				// otherwise, and the close is cancelled so the text can be fixed.
				IxvoTran.Scripting.Compiler.Compile(editor.Text, false);
			}
			catch (Exception)
			{
				IUIService uiService = GetService(typeof(IUIService)) as IUIService;
				if (uiService != null)
				{
					uiService.ShowMessage(ResourceStrings.ahd(15186), DrawingHelpers.GetProductName(), MessageBoxButtons.OK);
				}
				else
				{
					MessageBox.Show(this, ResourceStrings.ahd(15186), DrawingHelpers.GetProductName(), MessageBoxButtons.OK, MessageBoxIcon.Hand);
				}
				e.Cancel = true;
				return;
			}
		}
		base.OnClosing(e);
	}

	protected override void OnMouseDown(MouseEventArgs e)
	{
		base.OnMouseDown(e);
		// A click on the form itself, outside any child control, closes the popup.
		HideCompletion();
	}

	private void OnEditorMouseDown(object sender, MouseEventArgs e)
	{
		// A click moves the caret, so both the tip and the popup would refer to a stale position.
		HideTip();
		HideCompletion();
	}

	private void OnEditorKeyUp(object sender, KeyEventArgs e)
	{
		// Keeps a visible tip tied to the call enclosing the caret: it hides when the caret leaves
		// every call and is rebuilt for the new call name otherwise.
		if (tipLabel.Visible)
		{
			string callName = editor.GetEnclosingCallName();
			if (string.IsNullOrEmpty(callName))
			{
				HideTip();
				return;
			}
			if (callName != tipLabel.Text)
			{
				ShowTip(callName);
			}
		}
	}

	/// <summary>
	/// Clears the list and the description first, so a node without a tag leaves both empty.
	/// </summary>
	private void OnCategoryAfterSelect(object sender, TreeViewEventArgs e)
	{
		itemsList.Items.Clear();
		itemsList.SelectedIndex = -1;
		descriptionBox.Text = "";
		if (e.Node == null || e.Node.Tag == null)
		{
			return;
		}
		object tag = e.Node.Tag;
		List<MethodInfo> methods = tag as List<MethodInfo>;
		if (methods != null)
		{
			// Items are added in list order, so SelectedIndex maps straight back into the method
			// list; an OperatorSymbol attribute replaces the method name with its symbol.
			foreach (MethodInfo item in methods)
			{
				string text = item.Name;
				object[] customAttributes = item.GetCustomAttributes(typeof(OperatorSymbolAttribute), inherit: false);
				if (customAttributes != null && customAttributes.Length != 0)
				{
					text = ((OperatorSymbolAttribute)customAttributes[0]).Symbol;
				}
				itemsList.Items.Add(text);
			}
			if (itemsList.Items.Count > 0)
			{
				itemsList.SelectedIndex = 0;
			}
			return;
		}
		List<ReportParameter> reportParameters = tag as List<ReportParameter>;
		if (reportParameters != null)
		{
			foreach (ReportParameter item in reportParameters)
			{
				// Parameters with empty names are skipped, so list indices need not match
				// parameter indices and later lookups go by name.
				if (!string.IsNullOrEmpty(item.Name))
				{
					itemsList.Items.Add(item.Name);
				}
			}
			if (itemsList.Items.Count > 0)
			{
				itemsList.SelectedIndex = 0;
			}
			return;
		}
		PropertyDescriptorCollection properties = tag as PropertyDescriptorCollection;
		if (properties != null)
		{
			foreach (PropertyDescriptor item in properties)
			{
				itemsList.Items.Add(item.Name);
			}
			if (itemsList.Items.Count > 0)
			{
				itemsList.SelectedIndex = 0;
			}
		}
	}

	private void OnItemSelectedIndexChanged(object sender, EventArgs e)
	{
		descriptionBox.Text = "";
		if (categoryTree.SelectedNode == null || categoryTree.SelectedNode.Tag == null)
		{
			return;
		}
		if (itemsList.SelectedIndex < 0)
		{
			return;
		}
		object tag = categoryTree.SelectedNode.Tag;
		List<MethodInfo> methods = tag as List<MethodInfo>;
		if (methods != null)
		{
			MethodInfo methodInfo = methods[itemsList.SelectedIndex];
			object[] customAttributes = methodInfo.GetCustomAttributes(typeof(DescriptionAttribute), inherit: false);
			if (customAttributes != null && customAttributes.Length != 0)
			{
				DescriptionAttribute descriptionAttribute = customAttributes[0] as DescriptionAttribute;
				descriptionBox.AppendText(descriptionAttribute.Description);
			}
			// Only members of Functions get a signature line after their description.
			if (methodInfo.DeclaringType == typeof(Functions))
			{
				descriptionBox.AppendText(ResourceStrings.ahd(14524));
				descriptionBox.AppendText(methodInfo.ReturnType.Name);
				descriptionBox.AppendText(ResourceStrings.ahd(14475));
				descriptionBox.AppendText(methodInfo.Name);
				descriptionBox.AppendText(ResourceStrings.ahd(14475));
				AppendSignature(descriptionBox, methodInfo);
			}
			object[] exampleAttributes = methodInfo.GetCustomAttributes(typeof(OperatorExampleAttribute), inherit: false);
			if (exampleAttributes != null && exampleAttributes.Length != 0)
			{
				descriptionBox.AppendText(ResourceStrings.ahd(14491));
				OperatorExampleAttribute operatorExampleAttribute = exampleAttributes[0] as OperatorExampleAttribute;
				// The example text is a format string whose {0} receives the displayed item, so "a
				// {0} b" with the symbol "+" becomes "a + b".
				descriptionBox.AppendText(string.Format(operatorExampleAttribute.Example, itemsList.SelectedItem.ToString()));
			}
		}
		List<ReportParameter> reportParameters = tag as List<ReportParameter>;
		if (reportParameters != null)
		{
			foreach (ReportParameter parameter in reportParameters)
			{
				if (parameter.Name == itemsList.SelectedItem.ToString())
				{
					// Found by name rather than index because unnamed parameters were left out of
					// the list.
					descriptionBox.Text = parameter.Description;
					break;
				}
			}
		}
	}

	/// <summary>
	/// Appends each parameter's type and name, recording the character range of every name from
	/// TextLength before and after it. Once all text is in place those ranges are selected and set
	/// in italics, and the selection is finally collapsed at the end so later appends are not
	/// affected by it.
	/// </summary>
	private void AppendSignature(RichTextBox box, MethodInfo method)
	{
		box.AppendText(ResourceStrings.ahd(14585));
		List<Pair<int, int>> nameRanges = new List<Pair<int, int>>();
		ParameterInfo[] methodParameters = method.GetParameters();
		for (int i = 0; i < methodParameters.Length; i++)
		{
			box.AppendText(methodParameters[i].ParameterType.Name);
			box.AppendText(ResourceStrings.ahd(14538));
			int start = box.TextLength;
			box.AppendText(methodParameters[i].Name);
			int end = box.TextLength;
			nameRanges.Add(new Pair<int, int>(start, end));
			if (i < methodParameters.Length - 1)
			{
				box.AppendText(ResourceStrings.ahd(14540));
			}
		}
		box.AppendText(ResourceStrings.ahd(14543));
		foreach (Pair<int, int> range in nameRanges)
		{
			box.Select(range.First, range.Second - range.First);
			if (italicFont == null)
			{
				italicFont = new Font(box.Font, FontStyle.Italic);
			}
			box.SelectionFont = italicFont;
		}
		box.SelectionStart = box.TextLength;
		box.SelectionLength = 0;
	}

	/// <summary>
	/// Builds the plain-text form of the signature for the tip label, where no formatting is
	/// possible.
	/// </summary>
	private void AppendParameters(StringBuilder builder, MethodInfo method)
	{
		builder.Append(ResourceStrings.ahd(14553));
		ParameterInfo[] methodParameters = method.GetParameters();
		for (int i = 0; i < methodParameters.Length; i++)
		{
			builder.Append(methodParameters[i].ParameterType.Name);
			builder.Append(ResourceStrings.ahd(14375));
			builder.Append(methodParameters[i].Name);
			if (i < methodParameters.Length - 1)
			{
				builder.Append(ResourceStrings.ahd(14377));
			}
		}
		builder.Append(ResourceStrings.ahd(14380));
	}

	/// <summary>
	/// Builds the text to insert from the selected item: functions get a resource-string suffix and
	/// parameters a resource-string prefix. The selected tree node is assumed present because the
	/// items list is only filled after a node is selected.
	/// </summary>
	private void OnItemDoubleClick(object sender, EventArgs e)
	{
		if (itemsList.SelectedItem == null)
		{
			return;
		}
		List<MethodInfo> methods = categoryTree.SelectedNode.Tag as List<MethodInfo>;
		bool isFunction = methods != null && methods[itemsList.SelectedIndex].DeclaringType.Equals(typeof(Functions));
		bool isParameter = categoryTree.SelectedNode.Tag is List<ReportParameter>;
		string text = itemsList.SelectedItem.ToString();
		if (isFunction)
		{
			text += ResourceStrings.ahd(14338);
		}
		if (isParameter)
		{
			text = ResourceStrings.ahd(14357) + text;
		}
		bool outsideBrackets = false;
		// The caret counts as outside brackets when no '[' precedes it or the last ']' comes after
		// the last '[': "[a] x" gives 0 versus 2 and is outside, while "[a" gives 0 versus -1 and
		// is inside.
		if (editor.SelectionStart > 0)
		{
			string textBefore = editor.Text.Substring(0, editor.SelectionStart);
			int lastClose = textBefore.LastIndexOf(']');
			int lastOpen = textBefore.LastIndexOf('[');
			if (lastOpen == -1 || lastOpen < lastClose)
			{
				outsideBrackets = true;
			}
		}
		else
		{
			outsideBrackets = true;
		}
		if (outsideBrackets)
		{
			text = string.Format(ResourceStrings.ahd(14433), text);
		}
		editor.SelectedText = text;
		// The caret moves back one character for the outside-bracket wrapping and one for a
		// function, so with both it ends two characters before the end of the inserted text.
		int caretOffset = 0;
		if (outsideBrackets)
		{
			caretOffset++;
		}
		if (isFunction)
		{
			caretOffset++;
		}
		editor.SelectionStart -= caretOffset;
		editor.Focus();
		// Opens the signature tip straight away when the caret is now inside a function call.
		ShowTipForCurrentCall();
	}

	private void OnCompletionPanelPaint(object sender, PaintEventArgs e)
	{
		// Draws a raised 3D frame, then a light rectangle inset by 2 pixels; width and height are
		// reduced by one because DrawRectangle covers one pixel more than the rectangle size.
		ControlPaint.DrawBorder3D(e.Graphics, completionPanel.ClientRectangle, Border3DStyle.Raised);
		Rectangle clientRectangle = completionPanel.ClientRectangle;
		clientRectangle.Inflate(-2, -2);
		clientRectangle.Width--;
		clientRectangle.Height--;
		e.Graphics.DrawRectangle(SystemPens.ControlLight, clientRectangle);
	}

	private void OnCompletionConfirm(object sender, EventArgs e)
	{
		InsertCompletion();
	}

	/// <summary>
	/// Gathers every function, data field and prefixed parameter name that starts with the prefix,
	/// ignoring case. A name is returned only when there is exactly one match, so an empty prefix
	/// succeeds only when a single candidate exists in all, and equal names from two sources count
	/// as two matches.
	/// </summary>
	private string FindUniqueCompletion(string prefix)
	{
		List<string> list = new List<string>();
		foreach (MethodInfo function in functions)
		{
			if (function.Name.StartsWith(prefix, StringComparison.InvariantCultureIgnoreCase))
			{
				list.Add(function.Name);
			}
		}
		if (dataFields != null)
		{
			foreach (PropertyDescriptor item in dataFields)
			{
				if (item.Name.StartsWith(prefix, StringComparison.InvariantCultureIgnoreCase))
				{
					list.Add(item.Name);
				}
			}
		}
		if (parameters != null)
		{
			foreach (ReportParameter parameter in parameters)
			{
				if (!string.IsNullOrEmpty(parameter.Name))
				{
					string text = ResourceStrings.ahd(14404) + parameter.Name;
					if (text.StartsWith(prefix, StringComparison.InvariantCultureIgnoreCase))
					{
						list.Add(text);
					}
				}
			}
		}
		if (list.Count != 1)
		{
			return string.Empty;
		}
		return list[0];
	}

	/// <summary>
	/// Matches the type's public properties by prefix, ignoring case, and like FindUniqueCompletion
	/// returns a name only for exactly one match.
	/// </summary>
	private string FindUniqueProperty(Type type, string prefix)
	{
		List<string> list = new List<string>();
		PropertyInfo[] properties = type.GetProperties();
		for (int i = 0; i < properties.Length; i++)
		{
			if (properties[i].Name.StartsWith(prefix, StringComparison.InvariantCultureIgnoreCase))
			{
				list.Add(properties[i].Name);
			}
		}
		if (list.Count != 1)
		{
			return string.Empty;
		}
		return list[0];
	}

	/// <summary>
	/// Selects the partial last segment typed before the caret, removes it with
	/// CutPreservingClipboard, and pastes the chosen item in its place. An item is assumed to be
	/// selected in the popup.
	/// </summary>
	private void InsertCompletion()
	{
		string text = editor.GetWordAtCaret();
		if (text == ResourceStrings.ahd(14416))
		{
			text = string.Empty;
		}
		text = editor.GetLastSegment(text);
		if (!string.IsNullOrEmpty(text))
		{
			int selectionStart = editor.SelectionStart;
			editor.SelectionStart = selectionStart - text.Length;
			editor.SelectionLength = text.Length;
			editor.CutPreservingClipboard();
		}
		editor.PasteText(completionList.SelectedItem.ToString());
		HideCompletion();
		editor.Focus();
	}

	private void ShowCompletion()
	{
		ShowCompletion(null);
	}

	/// <summary>
	/// Loads all functions, data fields and parameters, preselects the entry matching the last
	/// segment of the text, then sizes the popup; PositionCompletion is what makes it visible.
	/// </summary>
	private void ShowCompletion(string text)
	{
		text = editor.GetLastSegment(text);
		completionList.LoadItems(functions.ToArray(), dataFields, parameters);
		completionList.SelectItemByText(text);
		SizeCompletionPanel();
		PositionCompletion();
	}

	private void ShowPropertyCompletion(Type type)
	{
		ShowPropertyCompletion(type, null);
	}

	/// <summary>
	/// Same sequence as ShowCompletion, but the popup lists the properties of the given type.
	/// </summary>
	private void ShowPropertyCompletion(Type type, string text)
	{
		text = editor.GetLastSegment(text);
		completionList.LoadProperties(type);
		completionList.SelectItemByText(text);
		SizeCompletionPanel();
		PositionCompletion();
	}

	/// <summary>
	/// For the widest item 120 pixels wide, an item height of 16 and 25 items, the popup is
	/// 120+3+3+50 = 176 pixels wide and 16*10+6 = 166 pixels high.
	/// </summary>
	private void SizeCompletionPanel()
	{
		int width = 0;
		using (Graphics graphics = completionList.CreateGraphics())
		{
			foreach (object item in completionList.Items)
			{
				if (item != null)
				{
					width = Math.Max(width, (int)Math.Ceiling(graphics.MeasureString(item.ToString(), completionList.Font).Width));
				}
			}
		}
		completionPanel.Size = new Size(width + PopupPadding + PopupPadding + PopupExtraWidth, completionList.ItemHeight * Math.Min(completionList.Items.Count, MaxVisibleItems) + PopupPadding + PopupPadding);
	}

	private void PositionCompletion()
	{
		// The caret position is in editor coordinates, so it is mapped through screen coordinates
		// into the form's; the 18 pixel offset puts the popup below the caret line, and below the
		// tip when one is shown.
		Point location = editor.GetPositionFromCharIndex(editor.SelectionStart);
		location.Offset(0, 18);
		location = PointToClient(editor.PointToScreen(location));
		if (tipLabel.Visible)
		{
			location.Y += tipLabel.Height;
		}
		// If the popup would overflow the form's outer height it flips above the caret: for a
		// height of 500, Y of 420 and a popup of 166, 586 exceeds 500, so Y becomes 420-36-166 =
		// 218. It is then kept 18 pixels from the right edge and clamped to non-negative
		// coordinates.
		if (Size.Height < location.Y + completionPanel.Height)
		{
			location.Offset(0, -36 - completionPanel.Height);
		}
		if (Size.Width - 18 < location.X + completionPanel.Width)
		{
			location.X = Size.Width - completionPanel.Width - 18;
		}
		if (location.X < 0)
		{
			location.X = 0;
		}
		if (location.Y < 0)
		{
			location.Y = 0;
		}
		completionPanel.Location = location;
		completionPanel.Visible = true;
	}

	private void HideCompletion()
	{
		completionPanel.Visible = false;
		// A visible tip is placed again when the popup closes.
		if (tipLabel.Visible)
		{
			PositionTip();
		}
	}

	private void ShowTipForCurrentCall()
	{
		ShowTip(editor.GetEnclosingCallName());
	}

	/// <summary>
	/// Empty names and names not found among the loaded functions leave the tip as it is. The first
	/// function whose name matches exactly, with case, is used, so only one overload of a name can
	/// be shown.
	/// </summary>
	private void ShowTip(string name)
	{
		if (string.IsNullOrEmpty(name))
		{
			return;
		}
		MethodInfo methodInfo = null;
		foreach (MethodInfo function in functions)
		{
			if (function.Name == name)
			{
				methodInfo = function;
				break;
			}
		}
		if (methodInfo == null)
		{
			return;
		}
		StringBuilder stringBuilder = new StringBuilder();
		stringBuilder.Append(methodInfo.ReturnType.Name);
		stringBuilder.Append(ResourceStrings.ahd(14767));
		stringBuilder.Append(methodInfo.Name);
		stringBuilder.Append(ResourceStrings.ahd(14767));
		AppendParameters(stringBuilder, methodInfo);
		object[] customAttributes = methodInfo.GetCustomAttributes(typeof(DescriptionAttribute), inherit: false);
		if (customAttributes.Length != 0)
		{
			DescriptionAttribute descriptionAttribute = customAttributes[0] as DescriptionAttribute;
			stringBuilder.AppendLine();
			stringBuilder.AppendLine(descriptionAttribute.Description);
		}
		tipLabel.Text = stringBuilder.ToString();
		PositionTip();
	}

	/// <summary>
	/// Uses the same caret-relative placement and clamping as PositionCompletion, then sets the tip
	/// visible. A visible popup is then moved so it sits below the tip; PositionCompletion does not
	/// call back here, so there is no recursion.
	/// </summary>
	private void PositionTip()
	{
		Point location = editor.GetPositionFromCharIndex(editor.SelectionStart);
		location.Offset(0, 18);
		location = PointToClient(editor.PointToScreen(location));
		if (Size.Height < location.Y + tipLabel.Height)
		{
			location.Offset(0, -36 - tipLabel.Height);
		}
		if (Size.Width - 18 < location.X + tipLabel.Width)
		{
			location.X = Size.Width - tipLabel.Width - 18;
		}
		if (location.X < 0)
		{
			location.X = 0;
		}
		if (location.Y < 0)
		{
			location.Y = 0;
		}
		tipLabel.Location = location;
		tipLabel.Visible = true;
		if (completionPanel.Visible)
		{
			PositionCompletion();
		}
	}

	private void HideTip()
	{
		tipLabel.Visible = false;
	}

	/// <summary>
	/// The first dot-separated segment selects the root: either of two resource-string roots names
	/// a report parameter in the second segment, and a third one stands for the data object. The
	/// property walk then starts after the root. A parameter root without a second segment, or any
	/// other first segment, yields null.
	/// </summary>
	private Type ResolveMemberType(string path)
	{
		string[] parts = path.Split('.');
		if (parts[0] == ResourceStrings.ahd(14769) || parts[0] == ResourceStrings.ahd(14780))
		{
			if (parts.Length > 1)
			{
				object parameter = FindParameter(parts[1]);
				if (parameter == null)
				{
					return null;
				}
				return ResolvePropertyType(parameter, parts, 2);
			}
		}
		else if (parts[0] == ResourceStrings.ahd(14723) && dataObject != null)
		{
			return ResolvePropertyType(dataObject, parts, 1);
		}
		return null;
	}

	/// <summary>
	/// Walks public properties by reading their actual values, so each next step uses the runtime
	/// type. An unknown name in the last segment, which is the part still being typed, yields the
	/// type reached so far, while an unknown name earlier yields null. A throwing getter yields
	/// null, and a null value yields the declared property type. For parts {root, "Amount", ""}
	/// from the data object, Amount is read and the empty last segment returns the type of its
	/// value.
	/// </summary>
	private Type ResolvePropertyType(object value, string[] parts, int startIndex)
	{
		for (int i = startIndex; i < parts.Length; i++)
		{
			PropertyInfo property = value.GetType().GetProperty(parts[i]);
			if (property == null)
			{
				if (i == parts.Length - 1)
				{
					return value.GetType();
				}
				return null;
			}
			try
			{
				value = property.GetValue(value, null);
			}
			catch
			{
				return null;
			}
			if (value == null)
			{
				return property.PropertyType;
			}
		}
		// After a complete walk, only paths of more than two parts return the final value's type.
		if (parts.Length > 2)
		{
			return value.GetType();
		}
		return null;
	}

	/// <summary>
	/// Up to two resource-string prefixes are stripped in a fixed order before an exact,
	/// case-sensitive match against the parameter names.
	/// </summary>
	private ReportParameter FindParameter(string name)
	{
		string firstPrefix = ResourceStrings.ahd(14821);
		string secondPrefix = ResourceStrings.ahd(14833);
		if (name.StartsWith(firstPrefix))
		{
			name = name.Substring(firstPrefix.Length);
		}
		if (name.StartsWith(secondPrefix))
		{
			name = name.Substring(secondPrefix.Length);
		}
		foreach (ReportParameter parameter in parameters)
		{
			if (parameter.Name == name)
			{
				return parameter;
			}
		}
		return null;
	}

	protected override void Dispose(bool disposing)
	{
		if (disposing && components != null)
		{
			components.Dispose();
		}
		// The lazily created italic font belongs to this dialog and is not held by the components
		// container, so it is disposed here.
		if (disposing && italicFont != null)
		{
			italicFont.Dispose();
		}
		base.Dispose(disposing);
	}

	/// <summary>
	/// Creates and lays out the designer controls and wires their events; it also sets the 700 by
	/// 500 MinimumSize that the constructor reads, and turns off every highlighting option of the
	/// editor.
	/// </summary>
	private void InitializeComponent()
	{
		ComponentResourceManager resources = new ComponentResourceManager(typeof(FormulaEditorDialog));
		cancelButton = new Button();
		okButton = new Button();
		editor = new HighlightingRichTextBox();
		categoryTree = new TreeView();
		descriptionBox = new RichTextBox();
		descriptionGroup = new GroupBox();
		categoriesLabel = new Label();
		itemsLabel = new Label();
		itemsList = new ListBox();
		((ISupportInitialize)editor).BeginInit();
		descriptionGroup.SuspendLayout();
		SuspendLayout();
		cancelButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
		cancelButton.DialogResult = DialogResult.Cancel;
		cancelButton.Location = new Point(597, 427);
		cancelButton.Name = ResourceStrings.ahd(14841);
		cancelButton.Size = new Size(75, 23);
		cancelButton.TabIndex = 7;
		cancelButton.Text = ResourceStrings.ahd(14787);
		cancelButton.UseVisualStyleBackColor = true;
		okButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
		okButton.DialogResult = DialogResult.OK;
		okButton.Location = new Point(516, 427);
		okButton.Name = ResourceStrings.ahd(14626);
		okButton.Size = new Size(75, 23);
		okButton.TabIndex = 6;
		okButton.Text = ResourceStrings.ahd(14632);
		okButton.UseVisualStyleBackColor = true;
		editor.AcceptsTab = true;
		editor.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
		editor.AutoWordSelection = true;
		editor.DetectUrls = false;
		editor.EnableAutoDragDrop = true;
		editor.Font = new Font(ResourceStrings.ahd(14635), 8f);
		editor.HideSelection = false;
		editor.HighlightDataMembers = false;
		editor.HighlightFunctions = false;
		editor.HighlightKeywords = false;
		editor.HighlightNumbers = false;
		editor.HighlightReportParameters = false;
		editor.HighlightStrings = false;
		editor.Location = new Point(12, 12);
		editor.Name = ResourceStrings.ahd(14647);
		editor.Size = new Size(660, 157);
		editor.TabIndex = 0;
		editor.MouseDown += OnEditorMouseDown;
		editor.KeyUp += OnEditorKeyUp;
		categoryTree.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
		categoryTree.HideSelection = false;
		categoryTree.Location = new Point(12, 195);
		categoryTree.Name = ResourceStrings.ahd(14600);
		categoryTree.Size = new Size(213, 225);
		categoryTree.TabIndex = 2;
		categoryTree.AfterSelect += OnCategoryAfterSelect;
		descriptionBox.BackColor = SystemColors.Control;
		descriptionBox.BorderStyle = BorderStyle.None;
		descriptionBox.Dock = DockStyle.Fill;
		descriptionBox.HideSelection = false;
		descriptionBox.Location = new Point(6, 19);
		descriptionBox.Name = ResourceStrings.ahd(14613);
		descriptionBox.ReadOnly = true;
		descriptionBox.Size = new Size(210, 219);
		descriptionBox.TabIndex = 0;
		descriptionBox.TabStop = false;
		descriptionGroup.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
		descriptionGroup.Controls.Add(descriptionBox);
		descriptionGroup.Location = new Point(450, 176);
		descriptionGroup.Name = ResourceStrings.ahd(14622);
		descriptionGroup.Padding = new Padding(6);
		descriptionGroup.Size = new Size(222, 244);
		descriptionGroup.TabIndex = 5;
		descriptionGroup.TabStop = false;
		descriptionGroup.Text = ResourceStrings.ahd(14696);
		categoriesLabel.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
		categoriesLabel.AutoSize = true;
		categoriesLabel.Location = new Point(12, 179);
		categoriesLabel.Name = ResourceStrings.ahd(14701);
		categoriesLabel.Size = new Size(52, 13);
		categoriesLabel.TabIndex = 1;
		categoriesLabel.Text = ResourceStrings.ahd(14715);
		itemsLabel.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
		itemsLabel.AutoSize = true;
		itemsLabel.Location = new Point(230, 179);
		itemsLabel.Name = ResourceStrings.ahd(14676);
		itemsLabel.Size = new Size(30, 13);
		itemsLabel.TabIndex = 3;
		itemsLabel.Text = ResourceStrings.ahd(14686);
		itemsList.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
		itemsList.FormattingEnabled = true;
		itemsList.IntegralHeight = false;
		itemsList.Location = new Point(231, 195);
		itemsList.Name = ResourceStrings.ahd(13988);
		itemsList.Size = new Size(213, 225);
		itemsList.TabIndex = 4;
		itemsList.SelectedIndexChanged += OnItemSelectedIndexChanged;
		itemsList.DoubleClick += OnItemDoubleClick;
		AcceptButton = okButton;
		AutoScaleDimensions = new SizeF(6f, 13f);
		AutoScaleMode = AutoScaleMode.Font;
		CancelButton = cancelButton;
		ClientSize = new Size(684, 462);
		Controls.Add(itemsList);
		Controls.Add(itemsLabel);
		Controls.Add(categoriesLabel);
		Controls.Add(descriptionGroup);
		Controls.Add(categoryTree);
		Controls.Add(editor);
		Controls.Add(okButton);
		Controls.Add(cancelButton);
		Icon = (Icon)resources.GetObject(ResourceStrings.ahd(13997));
		KeyPreview = true;
		MaximizeBox = false;
		MinimizeBox = false;
		MinimumSize = new Size(700, 500);
		Name = ResourceStrings.ahd(14008);
		ShowInTaskbar = false;
		StartPosition = FormStartPosition.CenterParent;
		Text = ResourceStrings.ahd(13955);
		((ISupportInitialize)editor).EndInit();
		descriptionGroup.ResumeLayout(false);
		ResumeLayout(false);
		PerformLayout();
	}
}
