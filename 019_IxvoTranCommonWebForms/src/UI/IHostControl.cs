using IxvoTran.Common.WebForms;

namespace IxvoTran.UI.WebForms
{
    /// <summary>
    /// A control that hosts child items (windows, tabs, menu items, ...).
    /// </summary>
    public interface IHostControl
    {
        /// <summary>
        /// Gets whether the control has child items.
        /// </summary>
        bool HasChildren { get; }

        /// <summary>
        /// Gets or sets the library used by the client-side scripts.
        /// </summary>
        ClientScriptMode ClientScriptMode { get; set; }
    }
}
