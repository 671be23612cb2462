namespace Drarotro.Look.Domain
{
    using System.Collections;
    using System.Collections.Generic;
    using System.Linq;
    using Microsoft.Practices.Unity;
    using Drarotro.Look.Constants;
    using Drarotro.Look.Infrastructure;

    /// <summary>
    /// This class 
    ///   populates some structures with field meta information. 
    /// </summary>
    public static class GroupSortMetadataHelper
    {
        #region metadata access

        /// <summary>
        /// Translates captions once per process; the Translated flag is not cleared by Reset, so
        /// code fields added later keep the code name as their caption.
        /// </summary>
        private static void TranslateValueTextList(List<FieldInfo> sourceList)
        {
            if (Translated)
            {
                return;
            }

            // Needs DomainRepository.Container to be set; if the translator resolves to null, the
            // captions stay as they are and the next call tries again.
            var translator = DomainRepository.Container.Resolve<ITranslator>();
            if (translator == null)
            {
                return;
            }

            foreach (var activityField in sourceList)
            {
                // Overwrites Caption from CaptionId; entries without an id keep their caption.
                if (string.IsNullOrEmpty(activityField.CaptionId))
                {
                    continue;
                }

                activityField.Caption = translator.Translate(activityField.CaptionId);
            }

            Translated = true;
        }

        public static DomainModule domainModule = null;

        private static bool Translated = false;

        private static bool CodesAdded = false;

        private static List<FieldInfo> _fieldList = new List<FieldInfo>();

        /// <summary>
        /// An empty list is refilled from the base activity fields; after Reset, the code fields
        /// are added again on the next access.
        /// </summary>
        private static List<FieldInfo> FieldList
        {
            get
            {
                // If it's empty then repopulate.
                if (_fieldList.Count == 0)
                {
                    _fieldList.AddRange(AvailableFieldList.ActivityFields);
                }

                return _fieldList;
            }
        }

        /// <summary>
        /// Clears the Cache List.
        /// </summary>
        public static void Reset()
        {
            // Clears the list and the code flag, so that the code types of a newly loaded project
            // are picked up.
            CodesAdded = false;
            _fieldList.Clear();
        }

        /// <summary>
        /// Returns creatable Group By fields from metadata based
        /// </summary>
        public static IEnumerable<FieldInfo> AvailableGroupingFields
        {
            get
            {
                TranslateValueTextList(FieldList);
                // Translation runs before the code fields are added, so code names are never
                // passed to the translator.
                AddCodeTypes(FieldList);
                return from x in FieldList where x.CanGroup orderby x.Caption select x;
            }
        }

        /// <summary>
        /// Returns creatable Sort fields from metadata
        /// </summary>
        public static IEnumerable<FieldInfo> AvailableSortFields
        {
            get
            {
                TranslateValueTextList(FieldList);
                AddCodeTypes(FieldList);
                return from x in FieldList where x.CanSort orderby x.Caption select x;
            }
        }
        /// <summary>
        /// Adds a field for each activity code type to the given list
        /// </summary>
        private static void AddCodeTypes(List<FieldInfo> groupingFields)
        {
            if (CodesAdded)
            {
                return;
            }

            // With no project loaded, CodesAdded stays false, so the codes are added later once a
            // context exists.
            if (DomainRepository.DomainContext == null)
            {
                return;
            }

            var projectCodes = DomainRepository.DomainContext.ActivityCodeTypes;
            if (projectCodes != null)
            {
                foreach (var code in projectCodes)
                {
                    // Adding each of the Code fields, where the data we need appears in the child(ren).
                    groupingFields.Add(new FieldInfo
                    {
                        FieldName = string.Format("[{0}].Description", code.ObjectId),
                        FieldType = FieldTypeEnum.FT_STRING,
                        Caption = code.Name,
                        CanGroup = true,
                        CanSort = true,
                        CanDisplay = true
                    });
                }
            }

            // Set even when ActivityCodeTypes is null, so a project that lacks codes is not
            // queried again until Reset.
            CodesAdded = true;
        }

        /// <summary>
        /// Returns creatable Label Text fields from metadata
        /// </summary>
        public static IEnumerable<FieldInfo> AvailableLabelFields
        {
            get
            {
                TranslateValueTextList(FieldList);
                AddCodeTypes(FieldList);
                return from x in FieldList where x.CanDisplay orderby x.Caption select x;
            }
        }

        /// <summary>
        /// Returns all valid create-able fields from metadata
        /// </summary>
        public static IEnumerable<FieldInfo> AllAvailableFields
        {
            get
            {
                TranslateValueTextList(FieldList);
                AddCodeTypes(FieldList);
                return FieldList;
            }
        }
        #endregion
    }
}
