using System;
using System.Globalization;
using System.Windows.Data;
using ValmeZo;

namespace TalviRia.View
{
    /// <summary>
    /// The root node of a site's users tree (editable or not), from its users' group.
    /// </summary>
    public class UsersTreeConverter : IValueConverter
    {
        public static readonly UsersTreeConverter Editable = new UsersTreeConverter(true);
        public static readonly UsersTreeConverter ReadOnly = new UsersTreeConverter(false);

        readonly bool AllowEdit;

        UsersTreeConverter(bool allowEdit) => AllowEdit = allowEdit;

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture) => new NodeRootGroup(value as IUserGroup, AllowEdit);

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => throw new NotSupportedException();
    }
}
