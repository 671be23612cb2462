namespace ValmeZo
{
    /// <summary>
    /// Specifies the type of clean data method when a table is created in an SQL engine.
    /// </summary>
    public enum CleanTableMode
    {
        /// <summary>
        /// No cleaning operation is performed, data is left as it is otherwise.
        /// </summary>
        None,

        /// <summary>
        /// Deletes all the data in the table by using the delete command of the ANSI SQL specification, 
        /// this operation can be slow with big tables because is logged.
        /// </summary>
        [NonTranslatableDescription("DELETE")]
        Delete,

        /// <summary>
        /// Is a fast clean operation because does not use the logging of the database.
        /// </summary>
        [NonTranslatableDescription("TRUNCATE")]
        Truncate,

        /// <summary>
        /// Drop the table and recreates with the metadata it must have. This is the best option when we need to insert
        /// in the table columns that does not exist in the first time.
        /// </summary>
        [NonTranslatableDescription("DROP TABLE IF EXISTS")]
        Drop
    }
}
