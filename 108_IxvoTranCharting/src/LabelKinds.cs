using System;

namespace IxvoTran.Charting
{
    /// <summary>
    /// Defines available kinds of labels.
    /// </summary>
    [Flags]
    public enum LabelKinds
    {
        /// <summary>
        /// No label kind is supported.
        /// </summary>
        None = 0,

        /// <summary>
        /// Indicates support for inner_labels.
        /// </summary>
        InnerLabel = 1,

        /// <summary>
        /// Indicates support for outer_labels.
        /// </summary>
        OuterLabel = 2,

        /// <summary>
        /// Indicates support for tool_tips.
        /// </summary>
        ToolTip = 4,

        /// <summary>
        /// Axis label kinds are separate bits so a series can report support for any mix of them
        /// together with inner and outer labels.
        /// </summary>
        XAxisLabel = 8,
        YAxisLabel = 16,
        ZAxisLabel = 32,

        /// <summary>
        /// Indicates support for any label kind.
        /// </summary>
        All = -1
    }
}
