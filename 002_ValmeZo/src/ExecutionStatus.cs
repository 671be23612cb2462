/*
 * Execution states, each tagged with icons. Waiting lists a single Images24 icon, while the others
 * each list an Images16 and Images24 pair.
 */
using Sydadex.Sql;
using ValmeZo.Language;
namespace ValmeZo
{
    public enum ExecutionStatus
    {
        [Image(Images24.Clock)]
        Waiting,

        [Image(Images16.Loading, Images24.Loading)]
        Executing,

        [Image(Images16.Check, Images24.Check)]
        Correct,

        [Image(Images16.RedLoading, Images24.RedLoading)]
        Cancelling,

        [Image(Images16.Delete, Images24.Delete)]
        Error
    }
}
