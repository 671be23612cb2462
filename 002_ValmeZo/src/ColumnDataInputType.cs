using ValmeZo.Language;
using Sydadex.Sql;

namespace ValmeZo
{
    /// <summary>
    /// None is value 0, so a column without a setting has no input restriction.
    /// </summary>
    public enum ColumnDataInputType
    {
        /// <summary>
        /// Column does not have special restrictions
        /// </summary>
        [Description(typeof(Literals), "WithoutDataInput")]
        None,

        /// <summary>
        /// User can enter any value
        /// </summary>
        [Description(typeof(Literals), "ManualEntry")]
        FreeText,

        /// <summary>
        /// User only can select values from the executed query
        /// </summary>
        [Description(typeof(Literals), "DropDownSelector")]
        LovCombobox,

        /// <summary>
        /// Opens a popup window with the executed query and the user can search values
        /// </summary>
        [Description(typeof(Literals), "PopupWindow")]
        LovWindow,

        /// <summary>
        /// Opens a popup window with selected sql query by user
        /// </summary>
        [Description(typeof(Literals), "CustomPopupWindow")]
        SqlWindow
    }
}
