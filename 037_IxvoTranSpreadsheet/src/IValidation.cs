using System.ComponentModel;

namespace IxvoTran.Spreadsheet
{
    /// <summary>
	/// Types of data that can be entered into a cell.
	/// </summary>
	public enum ValidationType
    {
        /// <summary>
        /// Any data type can be entered into the cell.
        /// </summary>
        AllValues,

        /// <summary>
        /// Specify the range within which integer values are accepted.
        /// </summary>
        WholeNumber,

        /// <summary>
        /// Specify the range within which decimal values are accepted.
        /// </summary>
        Decimal,

        /// <summary>
        /// Specify the range within which dates are accepted.
        /// </summary>
        Date,

        /// <summary>
        /// Specify the range within which time values are accepted.
        /// </summary>
        Time,

        /// <summary>
        /// Specify the maximum length of a text entered into the cell.
        /// </summary>
        Text,

        /// <summary>
        /// Specify the text entries that are accepted in each cell.
        /// </summary>
        List,

        /// <summary>
        /// Specify the maximum length of a text that can be entered in the cell.
        /// </summary>
        TextLength
    }

    /// <summary>
	/// Defines comparison operators to use for data validation criteria.
	/// </summary>
	public enum ComparisonOperator
    {
        /// <summary>
        /// Data is greater than or equal to the criteria value(s).
        /// </summary>
        GreaterThanOrEqual,

        /// <summary>
        /// Data is greater than the criteria value(s).
        /// </summary>
        GreaterThan,

        /// <summary>
        /// Data is less than or equal to the criteria value(s).
        /// </summary>
        LessThanOrEqual,

        /// <summary>
        /// Data is less than the criteria value(s).
        /// </summary>
        LessThan,

        /// <summary>
        /// Data is equal to the criteria value(s).
        /// </summary>
        Equal,

        /// <summary>
        /// Data is not equal to the criteria value(s).
        /// </summary>
        NotEqual,

        /// <summary>
        /// Data is between the minimum and maximum values of the criteria.
        /// </summary>
        Between,

        /// <summary>
        /// Data matches one of the specified criteria.
        /// </summary>
        OneOf,

        /// <summary>
        /// Data is outside the minimum and maximum values of the criteria.
        /// </summary>
        NotBetween,

        /// <summary>
        /// Text contains the criteria text.
        /// </summary>
        Contain,

        /// <summary>
        /// Text does not contain the criteria text.
        /// </summary>
        NotContain,

        /// <summary>Names used by the WinForms dialogs (080).</summary>
        EqualTo = Equal,
        NotEqualTo = NotEqual,
        GreaterThanOrEqualTo = GreaterThanOrEqual,
        LessThanOrEqualTo = LessThanOrEqual,

        /// <summary>
        /// Rules of the conditional format dialog (080) the model does not evaluate: a date
        /// before or after the criteria, the top N items or percent.
        /// </summary>
        DateBefore = NotContain + 1,
        DateAfter = NotContain + 2,
        Top10Items = NotContain + 3,
        Top10Percent = NotContain + 4
    }


    /// <summary>
    /// Specifies actions to execute when invalid data is entered.
    /// </summary>
    public enum ValidationErrorAction
    {
        /// <summary>
        /// Stops the entry of invalid data.
        /// </summary>
        Stop,

        /// <summary>
        /// Displays a warning before data is entered. The user can choose to enter invalid data or return to edit the cell.
        /// </summary>
        Warning,

        /// <summary>
        /// Displays a message box with the defined error message and allows the entry of invalid data.
        /// </summary>
        Information,

        /// <summary>
        /// Raises the WorksheetValidationError event which allows implementing validation logic.
        /// </summary>
        RaiseEvent
    }


    /// <summary>
    /// Represents cell validation.
    /// </summary>
	public interface IValidation
    {
        /// <summary>
        /// Resets the data in this validation object.
        /// </summary>
        void Reset();

        /// <summary>
        /// Gets the worksheet.
        /// </summary>
        Worksheet Worksheet { get; }

        /// <summary>
        /// Gets or sets the data validation type.
        /// </summary>
        ValidationType Type { get; set; }

        /// <summary>
        /// Gets or sets the comparison operator.
        /// </summary>
        ComparisonOperator Operator { get; set; }

        /// <summary>
        /// Gets or sets the first evaluation value.
        /// </summary>
        string First { get; set; }

        /// <summary>
        /// Get or sets the evaluation value in the invariant culture (may be necessary for string to double conversion).
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        string FirstInvariant { get; set; }

        /// <summary>
        /// Gets or sets the second evaluation value.
        /// </summary>
        string Second { get; set; }

        /// <summary>
        /// Get or sets the evaluation value in the invariant culture (may be necessary for string to double conversion).
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        string SecondInvariant { get; set; }

        /// <summary>
        /// Gets or sets whether empty cells are accepted as valid values.
        /// </summary>
        bool AllowBlankCells { get; set; }

        /// <summary>
        /// Gets or sets whether an error message should be displayed when invalid data is entered.
        /// </summary>
        bool ShowError { get; set; }

        /// <summary>
        /// Gets or sets whether an input message should be displayed when a blank cell is selected.
        /// </summary>
        bool ShowInputMessage { get; set; }

        /// <summary>
        /// Gets or sets whether to show a dropdown with list validation entries for the cell.
        /// </summary>
        bool ShowDropdownList { get; set; }

        /// <summary>
        /// Gets or sets whether to sort the list entries.
        /// </summary>
        bool SortListEntries { get; set; }

        /// <summary>
        /// Gets or sets the action to execute when invalid input is detected.
        /// </summary>
        ValidationErrorAction ErrorAction { get; set; }

        /// <summary>
        /// Gets or sets the title of the dialog with the error message.
        /// </summary>
        string ErrorTitle { get; set; }

        /// <summary>
        /// Gets or sets the error message to display when invalid input is detected.
        /// </summary>
        string ErrorMessage { get; set; }

        /// <summary>
        /// Gets or sets the title of the dialog with the input message.
        /// </summary>
        string InputTitle { get; set; }

        /// <summary>
        /// Gets or sets the input message to display when the cell is selected.
        /// </summary>
        string InputMessage { get; set; }

        /// <summary>
        /// Column and row of the cell this validation was defined from, used as the reference point
        /// for the rule.
        /// </summary>
        int OriginColumn { get; set; }
        int OriginRow { get; set; }
    }
}
