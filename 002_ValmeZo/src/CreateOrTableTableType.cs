namespace ValmeZo
{
    /// <summary>
    /// Defines the type of auto create or table bulk action on a table.
    /// </summary>
    public enum CreateOrTableTableType
    {
        /// <summary>
        /// Creates the table if not exists or alters the table if already exists with new fields
        /// </summary>
        [NonTranslatableDescription("CREATE OR ALTER TABLE")]
        CreateOrAlterTable,
        /// <summary>
        /// If the table does not exist, create it, otherwise do nothing.
        /// </summary>
        [NonTranslatableDescription("CREATE TABLE IF NOT EXISTS")]
        CreateIfNotExists,
        /// <summary>
        /// Add columns to a table.
        /// </summary>
        [NonTranslatableDescription("ALTER TABLE")]
        AlterTable
    }
}
