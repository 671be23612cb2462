/*
 * Of these attribute names, only Id carries a description, the lowercase text id.
 */
namespace ValmeZo
{
    public enum CommonAttributeNames
    {
        [NonTranslatableDescription("id")]
        Id,
        Text,
        Value,
        Format,
        IsTargetForAttributes,
        IsSearchable,
        BindValue,
        BindText,
        Type
    }
}
