/*
 * Two object kinds whose descriptions are the upper-case keywords DATABASE and SCHEMA.
 */
namespace ValmeZo
{
    public enum DataBaseObjectTypes
    {
        [NonTranslatableDescription("DATABASE")]
        DataBase,
        [NonTranslatableDescription("SCHEMA")]
        Schema
    }
}
