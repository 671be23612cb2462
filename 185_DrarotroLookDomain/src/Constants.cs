/*
 * Declares two attribute types that carry a field type and caption text with language ids, and
 * FieldInfo, a plain holder of one field's name, type, caption and sort, group and display flags.
 */
namespace Drarotro.Look.Domain
{
    using System;

    public class FieldTypeAttribute : Attribute
    {
        public FieldTypeAttribute()
        {
        }

        public FieldTypeEnum FieldType { get; set; }
    }

    public class CaptionAttribute : Attribute
    {
        public CaptionAttribute()
        {
        }
        public string Caption { get; set; }

        public string LanguageId { get; set; }

        public string CaptionPlural { get; set; }

        public string LanguageIdPlural { get; set; }
    }

    public class FieldInfo
    {
        public string FieldName { get; set; }

        public FieldTypeEnum FieldType { get; set; }

        public string Caption { get; set; }

        /// <summary>
        /// When non-empty, GroupSortMetadataHelper translates this id and overwrites Caption with
        /// the result.
        /// </summary>
        public string CaptionId { get; set; }

        public bool CanSort { get; set; }

        public bool CanGroup { get; set; }

        public bool CanDisplay { get; set; }
    }
}
