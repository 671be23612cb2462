using System.Windows;
using System.Windows.Controls;
using System.ComponentModel;

namespace IxvoTran.Reporting.Silverlight
{
    /// <summary>
    /// Represents a preview toolbar button.
    /// </summary>
	[TemplateVisualState(GroupName = "CommonStates", Name = "Normal")]
	[TemplateVisualState(GroupName = "CommonStates", Name = "MouseOver")]
	[TemplateVisualState(GroupName = "CommonStates", Name = "Pressed")]
	[TemplateVisualState(GroupName = "CommonStates", Name = "Disabled")]
	[TemplateVisualState(GroupName = "CheckStates", Name = "Unchecked")]
	[TemplateVisualState(GroupName = "CheckStates", Name = "Checked")]
	[EditorBrowsable(EditorBrowsableState.Never)]
    public class ToolbarButton : RadioButton
    {
        /// <summary>
        /// The group index starts at 0 until it is set.
        /// </summary>
        private int _group = 0;

        /// <summary>
        /// Initializes a new instance of the ToolbarButton class.
        /// </summary>
        public ToolbarButton()
        {
			// This makes the control pick up the ToolbarButton style from the theme instead of the
			// RadioButton style.
			DefaultStyleKey = typeof(ToolbarButton);
        }

        /// <summary>
        /// Gets the zoom-level, which corresponds to a clicked toolbar button.
        /// </summary>
        public int GroupIndex
        {
			get { return _group; }
			set { _group = value; }
        }
    }
}
